using UnityEngine;

/// <summary>
/// Countdown shown only during FriendlyEggGrab while the game is running, drawn rotated for a
/// sideways view.
/// </summary>
public class TimerUI : MonoBehaviour 
{
	public GUISkin dialogSkin;
	
	private int fontSize;
	private int shadowOffset;
	
	private void Start ()
	{	
		float screenScaleY = Screen.height / 2048.0f; //actual scale
		
		shadowOffset = (int)(screenScaleY * 8);
		fontSize = (int)(screenScaleY * 60);
	}
	
	private void OnGUI()
	{
		if(GameData.Instance.mpGame.gameMode==GameMode.FriendlyEggGrab && !GameData.Instance.gameOver)
		{
			GUI.skin = dialogSkin;
			
			GUI.skin.label.fontSize = fontSize;
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			// Rotates all later GUI drawing in this OnGUI call by -90° around the screen centre.
			GUIUtility.RotateAroundPivot(-90.0f, new Vector2(Screen.width / 2, Screen.height / 2));
			// The black copy is offset by shadowOffset (8 × screenScaleY) and drawn first, so it
			// shows as a drop shadow under the white label.
			GUI.Label(new Rect(Screen.width / 2 - fontSize * 3 + shadowOffset, Screen.height / 2 - fontSize * 9 + shadowOffset, fontSize * 6, fontSize * 2), "<color=black><size=" + fontSize * 2 + ">" + GameData.Instance.timeLeft.ToString("N1") + "</size></color>", "Timer");
			GUI.Label(new Rect(Screen.width / 2 - fontSize * 3, Screen.height / 2 - fontSize * 9, fontSize * 6, fontSize * 2), "<color=white><size=" + fontSize * 2 + ">" + GameData.Instance.timeLeft.ToString("N1") + "</size></color>", "Timer");
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
