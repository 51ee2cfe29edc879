using UnityEngine;

public class Bomb : MonoBehaviour
{
	public ParticleSystem flare;

	void Start ()
	{
		// Name
		gameObject.name = "Bomb";
		
		// See if we are in a good starting position
		do {
			GetStartingPosition ();
		} while (!ClearOfPlayers());
	}

	void Update ()
	{

	}

	void GetStartingPosition ()
	{
		// Get Position
		Vector2 pos = transform.position;

		// Determine randomly where to start
		pos.x = ((SingleRandom.Instance.Next (1036) + 250) / 100f) - 7.68f;
		pos.y = ((SingleRandom.Instance.Next (1548) + 250) / 100f) - 10.24f;

		// Clamp for Screen
		pos.x = Mathf.Clamp (pos.x, -4.5f, 4.5f);
		pos.y = Mathf.Clamp (pos.y, -7.5f, 6.5f);

		// Set so not on top of existing egg
		transform.position = pos;
	}

	bool ClearOfPlayers ()
	{
		PlayerEgg[] eggs = FindObjectsOfType (typeof(PlayerEgg)) as PlayerEgg[];

		// Check if near another egg
		foreach (PlayerEgg e in eggs) {
			float dist = Vector2.Distance (transform.position, e.transform.position);
			if (dist < 3) {
				return false;
			}
		}
		return true;
	}
}
