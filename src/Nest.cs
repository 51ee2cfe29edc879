using UnityEngine;

/// <summary>
/// The nest the eggs grab. It moves to a new random spot on the field each time it is grabbed.
/// </summary>
public class Nest : MonoBehaviour
{
	public Vector2 avoidPos;
	public bool mainMenu;
	public bool locked;

	public void RandomizeLocation()
	{
		Vector2 oldPos = transform.position;
		Vector2 pos = transform.position;

		// Same spots as Bomb, at least 3 units from avoidPos and from where the nest was.
		do
		{
			pos.x = ((SingleRandom.Instance.Next(1036) + 250) / 100f) - 7.68f;
			pos.y = ((SingleRandom.Instance.Next(1548) + 250) / 100f) - 10.24f;

			pos.x = Mathf.Clamp(pos.x, -4.5f, 4.5f);
			pos.y = Mathf.Clamp(pos.y, -7.5f, 6.5f);
		} while(Vector2.Distance(pos, avoidPos) < 3 || Vector2.Distance(pos, oldPos) < 3);

		transform.position = pos;
	}

	public void Disable()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		collider2D.enabled = false;
	}

	public void Enable()
	{
		GetComponent<SpriteRenderer>().enabled = true;
		collider2D.enabled = true;
		locked = false;
	}

	public void UpdateZ()
	{
		// Lower on screen draws in front, as Enemy does.
		Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
		float scaledY = Enemy.ConvertScale(pos.y, 0, 1, 5, 0);
		GetComponent<SpriteRenderer>().sortingOrder = (int)(scaledY * 100);
	}
}
