using UnityEngine;

/// <summary>
/// One finger's swipe on the customize screen.
/// </summary>
public class TouchInfo
{
	public Vector2 touchPosition;
	public float timeSwipeStarted;
	public bool swipeComplete;
}
