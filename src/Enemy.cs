/*
 * Drives an egg that is either an enemy or a friend. Start renames the object and repeats random
 * placement until the spot is clear of players and the origin, with egg and shadow hidden.
 * EndAnimation then launches it with a random force and shows it. The nonzero speed it sets is
 * what lets Update depth-sort the sprites and steer the face. A bomb hit updates GameData once,
 * and EnemyDeath then fades and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	private const int TOP = 0;
	private const int BOTTOM = 1;
	private const int RIGHT = 2;
	private const int LEFT = 3;

	public Animator anim;
	public GameObject egg;
	public GameObject shadow;
	public GameObject hair;
	public GameObject eyes;
	public GameObject mouth;
	public AudioSource deathSound;
	public TimeBonus bonusPrefab;
	public bool isFriend;
	public bool flipped;

	private float speed;
	private bool dead;
	/// <summary>
	/// Eyes and mouth blend toward their target by deltaTime times this value each frame, so a
	/// higher value tracks the velocity faster.
	/// </summary>
	private float faceSpeed = 3.0f;

	private void Start () {
		if (!isFriend) {
			gameObject.name = "Enemy";
		} else {
			gameObject.name = "Friend";
		}
		do {
			GetStartingPosition();
		} while (!ClearOfPlayers());

		egg.SetActive(false);
		shadow.SetActive(false);
	}

	private void Update () {
		Vector3 pos = Camera.main.WorldToViewportPoint(gameObject.transform.position);

		// If Speed Is 0, We Are In The Startup Position.
		if (speed != 0) {
			if (!dead) {
				// Viewport y from 0 to 1 maps to 5 down to 0, so lower sprites get a larger z and
				// sorting order; at y 0.5 the egg gets 250 and the face parts 251, drawing them
				// over it.
				float scaledY = ConvertScale(pos.y, 0, 1, 5, 0);
				// Re-Organize The Sorting Layer For The Enemies.
				transform.position = new Vector3(transform.position.x, transform.position.y, scaledY);
				shadow.GetComponent<SpriteRenderer>().sortingOrder = 1;
				egg.GetComponent<SpriteRenderer>().sortingOrder = (int)(scaledY * 100);
				eyes.GetComponent<SpriteRenderer>().sortingOrder = (int)(scaledY * 100) + 1;
				hair.GetComponent<SpriteRenderer>().sortingOrder = (int)(scaledY * 100) + 1;
				mouth.GetComponent<SpriteRenderer>().sortingOrder = (int)(scaledY * 100) + 1;

				SetFacePosition();
			}
		}
	}

	private void GetStartingPosition () {
		Vector2 startPosition = transform.position;
		// Example: a draw of 0 gives 2.5 - 7.68 = -5.18, which the clamp below raises to -4.5.
		startPosition.x = (SingleRandom.Instance.Next(1036) + 250) / 100f - 7.68f;
		startPosition.y = (SingleRandom.Instance.Next(1548) + 250) / 100f - 10.24f;
		startPosition.x = Mathf.Clamp(startPosition.x, -7.68f + 3.18f, 7.68f - 3.18f);
		startPosition.y = Mathf.Clamp(startPosition.y, -10.24f + 2.74f, 10.24f - 3.74f);
		transform.position = startPosition;
	}

	private void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.name == "BumperVertical") {
			// Flips only the vertical component, so the egg bounces back while keeping its
			// sideways motion.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, -rigidbody2D.velocity.y);
		}
		if (col.gameObject.name == "BumperHorizontal") {
			rigidbody2D.velocity = new Vector2(-rigidbody2D.velocity.x, rigidbody2D.velocity.y);
		}

		if (col.gameObject.name.StartsWith("BombCollider")) {
			if (!dead) {
				if (gameObject.name.Equals("Enemy")) {
					GameData.Instance.enemiesHit++;
					if (GameData.Instance.gameType == GameType.Rush) {
						GameData.Instance.timeLeft += 2;
						TimeBonus bonusAnim = Instantiate(bonusPrefab) as TimeBonus;
						bonusAnim.StartAnimation(transform.position);
					}
				}
				if (gameObject.name.Equals("Friend")) {
					GameData.Instance.friendsHit++;
				}
				// Setting dead before the coroutine starts stops a second overlapping bomb
				// collider from counting the same hit again.
				dead = true;
				StartCoroutine("EnemyDeath");
			}
		}
	}

	private bool ClearOfPlayers () {
		PlayerEgg[] players = FindObjectsOfType(typeof(PlayerEgg)) as PlayerEgg[];

		foreach (PlayerEgg p in players) {
			// Rejects spots within 5 units of any player; Start retries until this returns true.
			if ((Vector2.Distance(transform.position, p.transform.position)) < 5) {
				return false;
			}
		}
		if ((Vector2.Distance(transform.position, Vector2.zero)) < 3) {
			return false;
		}
		return true;
	}

	public void EndAnimation () {
		speed = (SingleRandom.Instance.Next(10) + 5) * GameData.Instance.enemySpeedFactor;
		Vector2 pushDirection = transform.position;
		do {
			pushDirection.x = (SingleRandom.Instance.Next(1036) + 250) / 100f - 7.68f;
			pushDirection.y = (SingleRandom.Instance.Next(1548) + 250) / 100f - 10.24f;
		} while ((Vector2.Distance(pushDirection, Vector2.zero)) < 3);
		rigidbody2D.AddForce(pushDirection * speed);

		egg.SetActive(true);
		shadow.SetActive(true);
		anim.Play("EnemyWobble");
	}

	private float GetAngle (Vector2 pos) {
		return Mathf.Atan2(pos.y, pos.x);
	}

	private void SetFacePosition () {
		Vector2 facePosition;
		float target = GetAngle(rigidbody2D.velocity);
		facePosition.x = 0.5f * Mathf.Cos(target);
		facePosition.y = 0.5f * Mathf.Sin(target);
		if (flipped) {
			facePosition.y = -facePosition.y;
		}

		eyes.transform.localPosition = Vector2.Lerp(eyes.transform.localPosition, facePosition, Time.deltaTime * faceSpeed);
		mouth.transform.localPosition = Vector2.Lerp(mouth.transform.localPosition, facePosition, Time.deltaTime * faceSpeed);
	}

	private IEnumerator EnemyDeath () {
		deathSound.Play();
		collider2D.enabled = false;
		rigidbody2D.velocity = Vector2.zero;
		shadow.SetActive(false);
		eyes.SetActive(false);
		hair.SetActive(false);
		mouth.SetActive(false);
		egg.GetComponent<Animator>().Play("EnemyDeath");
		anim.Play("EnemyIdle");
		yield return new WaitForSeconds(2);
		// The starting alpha is read from this object's renderer material, but the fade is applied
		// to the egg sprite with a white tint.
		float currentAlpha = transform.renderer.material.color.a;
		// t rises by half the frame time, so the fade takes about two seconds after the two-second
		// wait.
		for(float t = 0.0f; t < 1.0f; t += Time.deltaTime/2) {
			egg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.Lerp(currentAlpha, 0, t));
			yield return null;
		}
		Destroy(gameObject);
	}

	public static float ConvertScale (float old_value, float old_min, float old_max, float new_min, float new_max) {
		return ( ( old_value - old_min ) / ( old_max - old_min ) ) * ( new_max - new_min ) + new_min;
	}
}
