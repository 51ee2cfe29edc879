/*
 * Controls one player's egg: it moves the egg by touch drag, fires a bomb on a double tap, and
 * handles contact with nests, enemies, friends and bomb pickups. Each frame Update reads this
 * player's slot in touchHandler.touchInfo, moves the egg by the relative drag and clamps it to the
 * field, and LateUpdate then picks the sprites. Touching a nest moves it, raises the shared
 * GameData.Instance.nestsGrabbed counter and calls UpdateGameObjects, which spawns enemies,
 * friends or bombs according to the game mode. In multiplayer two instances point at each other
 * through opponent, and only player 0 runs shared steps such as starting the match. Coroutines are
 * started by string name so that ResetGame can stop PlayerDeath with StopCoroutine("PlayerDeath").
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class PlayerEgg : MonoBehaviour
{
	/// <summary>
	/// Raised by one for each scoring nest or friend; ResetGame clears it in single player and, in
	/// multiplayer, only in EggBomber and LastEggStanding.
	/// </summary>
	public int score;
	/// <summary>
	/// Either 0 or 1: the index into touchHandler.touchInfo, and it also picks the clamp range, the
	/// sensitivity setting, the face mirroring and which way spawned objects are flipped.
	/// </summary>
	public int playerNum;
	public Nest nest;
	public Nest nest2;
	/// <summary>
	/// While this is 2, UpdateGameObjectsRegular spawns an extra enemy for every nest; it drops to
	/// 1 at the tenth nest and is set back to 2 only by ResetGame.
	/// </summary>
	private int enemyWave = 2;
	public Enemy enemyPrefab;
	public Enemy friendPrefab;
	public Bomb bombPrefab;
	public bool multiplayer;
	/// <summary>
	/// Update and the nest handler check this for null, but the multiplayer-only paths use it
	/// directly.
	/// </summary>
	public PlayerEgg opponent;
	public GameObject egg;
	public GameObject eyes;
	public GameObject mouth;
	public GameObject hair;
	public GameObject shadow;
	public GameObject bombCollider;
	/// <summary>
	/// A single point popup shared by ShowPoint and ShowPoint2, so a new popup restarts from the
	/// egg's position.
	/// </summary>
	public GameObject one;
	public GameObject[] bumpers;
	public Sprite attackMouth;
	public Sprite attackEyes;
	public Sprite angelEgg;
	public Sprite angelHair;
	public ParticleSystem explosion;
	/// <summary>
	/// Rises by one per pickup up to 5 and falls by one for each explosion.
	/// </summary>
	public int bombs;
	public AudioSource deathSound;
	public AudioSource scoreSound;
	public AudioSource pickupSound;
	public AudioSource gameOverSound;
	public AudioSource attack1Sound;
	public AudioSource attack2Sound;
	public AudioSource confirmSound;
	public AudioSource angelSound;
	
	/// <summary>
	/// The last touch position in world space; each drag step moves the egg by the difference from
	/// it, so it has to be refreshed on every touch frame.
	/// </summary>
	private Vector3 startTouch;
	private Vector3 currentTouch;
	/// <summary>
	/// The spot where the egg was revived; the post-revival protection ends once the egg moves more
	/// than 1.75 units away from it.
	/// </summary>
	private Vector3 revivePoint;
	private Vector3 positionChange; //for changing position of opponent
	public bool dead;
	private bool dragging;
	private bool attacking;
	private bool canBomb;
	/// <summary>
	/// Set only on a touch Began frame; the bomb actually fires on a later frame when no touch is
	/// reported.
	/// </summary>
	private bool doubleTap;
	/// <summary>
	/// False during the protection after a revival: enemy or bomb hits then leave dead unset, and
	/// PlayerDeath exits at once.
	/// </summary>
	private bool revived = true;
	/// <summary>
	/// Set by a revival in Normal mode; it swaps in the angel sprites and stops nests and friends
	/// from scoring.
	/// </summary>
	private bool angel;
	private float doubleTapTime;
	private float doubleTapThreshold = .3f; //max amount of time there should be between the two taps 
	private float sensitivity;
	private float faceSpeed = 3f;
	
	private Sprite eggSprite;
	private Sprite hairSprite;
	private Sprite eyeSprite;
	private Sprite mouthSprite;
	
	public TimeBonus bonusPrefab;
	public Texture2D bombImage;
	
	public TouchHandler touchHandler;
	public TouchData touchInfo;
	
	//online
	public bool touchingNest;
	public bool multiplayerGameStarted;
	public bool won;
	public int winCount;
	/// <summary>
	/// In FriendlyEggGrab both players decrement player 0's counter, and player 0 spawns five new
	/// friends once it reaches zero.
	/// </summary>
	public int friendCount;
	
	public GUISkin dialogSkin;
	public ParticleSystem flare;

	void Start ()
	{
		gameObject.name = "Player";
		if(bombCollider != null)
			bombCollider.collider2D.enabled = false;
		
		one.SetActive(false);
		revivePoint = Vector2.zero;
		
		// Single player loads the customised parts from GameData paths. Multiplayer uses the
		// default parts and leaves eggSprite unset; the multiplayer branch of LateUpdate never
		// assigns eggSprite.
		if(!multiplayer)
		{
			eggSprite = Resources.Load (GameData.Instance.shell, typeof(Sprite)) as Sprite;
			hairSprite = Resources.Load(GameData.Instance.hair, typeof(Sprite)) as Sprite;
			eyeSprite = Resources.Load(GameData.Instance.eyes, typeof(Sprite)) as Sprite;
			mouthSprite = Resources.Load(GameData.Instance.mouth, typeof(Sprite)) as Sprite;
		}
		else
		{
			hairSprite = Resources.Load("hair/hair0", typeof(Sprite)) as Sprite;
			eyeSprite = Resources.Load("eyes/eye0", typeof(Sprite)) as Sprite;
			mouthSprite = Resources.Load("mouth/mouth0", typeof(Sprite)) as Sprite;
		}
		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Sprites are rewritten every frame from the current state; nothing is written while dead, so
	/// the death animation is left alone.
	/// </summary>
	void LateUpdate()
	{
		if(!dead && !multiplayer)
		{
			egg.GetComponent<SpriteRenderer>().sprite = eggSprite;
			hair.GetComponent<SpriteRenderer>().sprite = hairSprite;
			
			if(attacking)
			{
				eyes.GetComponent<SpriteRenderer>().sprite = attackEyes;
				mouth.GetComponent<SpriteRenderer>().sprite = attackMouth;
			}
			else
			{
				eyes.GetComponent<SpriteRenderer>().sprite = eyeSprite;
				mouth.GetComponent<SpriteRenderer>().sprite = mouthSprite;
			}
		}
		else if(!dead && multiplayer)
		{
			if(GameData.Instance.mpGame.gameMode == GameMode.Normal && angel && !dead)
			{
				egg.GetComponent<SpriteRenderer>().sprite = angelEgg;
				hair.GetComponent<SpriteRenderer>().sprite = angelHair;
			}
			else hair.GetComponent<SpriteRenderer>().sprite = hairSprite;
			
			
			if(attacking)
			{
				eyes.GetComponent<SpriteRenderer>().sprite = attackEyes;
				mouth.GetComponent<SpriteRenderer>().sprite = attackMouth;
			}
			else
			{
				eyes.GetComponent<SpriteRenderer>().sprite = eyeSprite;
				mouth.GetComponent<SpriteRenderer>().sprite = mouthSprite;
			}
		}
	}
	
	void OnGUI()
	{
		// Draws nothing until the ad is done, and afterwards only once the match has started or a
		// round after the first is underway.
		if(!multiplayer || !GameData.Instance.adDone) return;
		
		if(multiplayerGameStarted || GameData.Instance.mpGame.round > 1) //only really need to disable for carry cup, but its gives a clean look
			MultiplayerUI.DrawGameUI(this);
	}
	
	void Update ()
	{
		// A frozen game ignores all input, including movement, bombs and match start.
		if(GameData.Instance.gameOver || GameData.Instance.paused || !GameData.Instance.adDone) return;
		
		// Only player 0 checks, so the match starts once even though both instances see both eggs
		// on the nest.
		if(multiplayer && !multiplayerGameStarted && touchingNest && opponent.touchingNest && playerNum == 0) 
		{
			StartMultiplayerGame();
		}
		
		// Refills friends when the shared count reaches zero; UpdateGameObjectsFriendGrab sets it
		// back to 5, so this runs once per refill.
		if(multiplayer && multiplayerGameStarted && playerNum == 0 && friendCount == 0 && GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab)
		{
			UpdateGameObjectsFriendGrab();
		}
		
		Vector3 worldCurrentTouch = Vector3.zero; //holds touch position in world coordinates
	
		// touchInfo is refreshed from the handler every frame, indexed by playerNum.
		touchInfo = touchHandler.touchInfo[playerNum];
		if(touchInfo.touched && touchInfo.inBounds)
		{
			Touch touch = touchInfo.touch;
			
			//get next position
			worldCurrentTouch = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, 0f));
			worldCurrentTouch.z = transform.position.z;
	
			//cant move if dead
			if(dead) 
			{
				// Keeps tracking the finger while dead so that a revived egg does not jump by the
				// distance the finger moved in the meantime.
				startTouch = worldCurrentTouch; //set start touch (not moving just "dragging around"
				return; //dead, cant move
			}
			
			//are we dragging the mouse/touching screen
			if(touch.phase == TouchPhase.Moved) dragging = true;
			else dragging = false;
			
			#region double tap check
			// Example: a first tap at t = 10.0 and a second at t = 10.25 within 2.5 units of the
			// first gives a double tap, since 0.25 is below the 0.3 threshold.
			if(touch.phase == TouchPhase.Began)
			{
				doubleTap = false; //only true on the first update
				
				if(Time.time < doubleTapTime + doubleTapThreshold && Vector2.Distance(startTouch, worldCurrentTouch) < 2.5)
				{
						doubleTap = true;
				}
				
				doubleTapTime = Time.time;
					
				// A bomb can fire only if the finger lifts within 0.5 s of this Began, when
				// DisableBomb clears canBomb.
				canBomb = true;
				StartCoroutine("DisableBomb");
	
				startTouch = worldCurrentTouch;
			}
			#endregion
		
			if(dragging)
			{
				if(playerNum == 0 && !multiplayer) sensitivity = GameData.Instance.sensitivity;
				else if(playerNum == 0) sensitivity = GameData.Instance.sensitivity1;
				else sensitivity = GameData.Instance.sensitivity2;
				
				//the change in position 
				positionChange = (startTouch - worldCurrentTouch) * sensitivity;
				transform.position -= positionChange;
				
				//set position of opponent
				if(opponent != null)
				{
					// On overlap, adding twice the change leaves a net step opposite to the drag,
					// and the opponent is pushed one step in the drag direction.
					if(opponent.collider2D.bounds.Intersects(gameObject.collider2D.bounds))
					{
						transform.position += positionChange * 2;
						opponent.transform.position -= positionChange;
					}
				}
				
				
				//set start touch to the new position
				//we are using relative positions, this touch is being used to calculate how much to change player position, and to move the player itself
				//so set it to where the current touch is now for the next update to work off of
				float angle = GetAngle(worldCurrentTouch - startTouch);
				startTouch = worldCurrentTouch;
				
				SetFacePosition(angle);
			}
		}
		else if(touchInfo.touched) //we are out of the bounds of the level
		{
			// A touch outside the field still updates startTouch, so coming back in bounds does
			// not cause a sudden jump.
			Touch touch = touchInfo.touch;
			worldCurrentTouch = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, 0f));
			worldCurrentTouch.z = transform.position.z;
			startTouch = worldCurrentTouch;
		}
		else if(doubleTap && !explosion.isPlaying && bombs > 0 && canBomb)
		{
			StartCoroutine("StartExplosion");
			bombs--;
		}
		
		// Recentres the face whenever the egg is not being dragged, including while it is dead.
		if(!dragging)	
		{
			eyes.transform.localPosition = Vector2.Lerp(eyes.transform.localPosition, Vector2.zero, Time.deltaTime * faceSpeed);
			mouth.transform.localPosition = Vector2.Lerp(mouth.transform.localPosition, Vector2.zero, Time.deltaTime * faceSpeed);
		}
		
		//set limits for position 
		Vector3 pos = new Vector3();
		pos.x = Mathf.Clamp(transform.position.x, -5.26f, 5.14f);
		if(playerNum == 0) pos.y = Mathf.Clamp(transform.position.y, -7.41f, 8f);
		else pos.y = Mathf.Clamp(transform.position.y, -8f, 7.41f);
		transform.position = pos;
		
		// Protection ends after the egg travels 1.75 units from revivePoint, and the
		// half-transparent tint is removed.
		if(!revived && Vector2.Distance(revivePoint, transform.position) > 1.75f)
		{
			revived = true;
			egg.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	private void StartMultiplayerGame()
	{
		// Both players' flags are set and both touchingNest values are cleared so the start check
		// in Update does not fire again.
		multiplayerGameStarted = true;
		opponent.multiplayerGameStarted = true;
		touchingNest = false;
		opponent.touchingNest = false;
		nest.RandomizeLocation();
		UpdateGameObjects();
		GameData.Instance.multiplayerPlays++;
		GameData.Instance.SaveData();
		SocialHandler.UpdateSiblingRivalryAchievement();
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.name == "Nest" && GameData.Instance.gameType == GameType.Multiplayer && !multiplayerGameStarted)
		{
			touchingNest = false;
			return;
		}
	}
	/// <summary>
	/// The checks run in sequence and several may apply to one collider; only some branches return
	/// early.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		// Locking the nest first keeps repeated triggers from starting the level load more than
		// once.
		if(col.gameObject.name == "Nest" && nest.mainMenu && !nest.locked)
		{
			nest.locked = true;
			StartCoroutine(StartLevel("Game"));
			return;
		}

		//determine which nest was touched in main menu if we are on there
		//disables one so it isnt accidentally touched during gameplay
		if(col.gameObject.name == "Nest" && GameData.Instance.gameType == GameType.Start)
		{
			// These branches do not return, so the chosen nest also goes through the regular nest
			// handling below.
			GameData.Instance.gameType = GameType.Classic;
			nest2.Disable();
		}
		if(col.gameObject.name == "Nest2" && GameData.Instance.gameType == GameType.Start)
		{
			GameData.Instance.gameType = GameType.Rush;
			GameData.Instance.timeLeft = 30;
			nest2.Disable();
		}
		
		// Before the match starts, touching the nest only marks readiness; Update starts the game
		// when both players are on it.
		if(col.gameObject.name == "Nest" && GameData.Instance.gameType == GameType.Multiplayer && !multiplayerGameStarted)
		{
			touchingNest = true;
			return;
		}
		
		//we cant take nests away for certain game modes
		if(col.gameObject.name == "Nest" && multiplayer && GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab) return;
		
		if(col.gameObject.name == "Nest" || col.gameObject.name == "Nest2")
		{
			// Passing the opponent's position as avoidPos keeps the nest from being moved onto the
			// other player.
			if(!nest.locked)
			{
				if(opponent != null) nest.avoidPos = opponent.transform.position;
				nest.RandomizeLocation();
				
				// The counter lives in GameData, so in multiplayer both players' grabs add to the
				// same spawn schedule.
				GameData.Instance.nestsGrabbed++;
				
				UpdateGameObjects();
				if(multiplayer)
				{
					if(GameData.Instance.mpGame.gameMode == GameMode.EggBomber ||
						GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding) return;
				}
				
				//only skip regular games when you are protected
				if(multiplayer && GameData.Instance.mpGame.gameMode == GameMode.Normal && angel) return;
				
				// Equality with 10 counts the game as played exactly once per game.
				if(!multiplayer && GameData.Instance.nestsGrabbed == 10) //played classic or rush
				{
					GameData.Instance.UpdateGamesPlayed();
				}
				
				scoreSound.Play();
				score++;
				
				// Player 1's popup moves downward because that player's side of the field is
				// mirrored.
				if(playerNum == 0) StartCoroutine("ShowPoint");
				else StartCoroutine("ShowPoint2");
			}
			
		}
		// A protected egg (revived false) stays alive, and PlayerDeath returns at once.
		if(col.gameObject.name == "Enemy" && !dead && !GameData.Instance.gameOver)
		{ 
			if(revived)
			{
				dead = true;
			}
			StartCoroutine("PlayerDeath");
		}
		// Only the other player's blast collider hurts, so a player's own bomb never kills them.
		if( (playerNum == 0 && col.gameObject.name == "BombCollider2") || 
			(playerNum == 1 && col.gameObject.name == "BombCollider1"))
		{		
			if(!dead && !GameData.Instance.gameOver)
			{
				if(multiplayer && won) return; //this player won
				
				if(revived) 
				{
					dead = true;
				}
				StartCoroutine("PlayerDeath");
			}
		}
		if(col.gameObject.name == "Bomb")
		{
			pickupSound.Play();
			
			// Pickups beyond five are still destroyed but add nothing.
			if(bombs < 5) bombs++;
			
			if(!multiplayer)
			{
				if(bombs >=3)
				{
					GameData.Instance.threeBombAchieve = true;
					GameData.Instance.SaveData();
					SocialHandler.UnlockAchievement(Achievements.DoubleTap);
				}
				if(bombs >=5)
				{
					GameData.Instance.fiveBombAchieve = true;
					GameData.Instance.SaveData();
					SocialHandler.UnlockAchievement(Achievements.Pacifist);
				}
			}
			
			Destroy(col.gameObject);
		}
		if(col.gameObject.name == "Friend")
		{
			//add time bonus in rush mode
			if(GameData.Instance.gameType == GameType.Rush)
			{
				// In Rush each friend adds 2 seconds and shows a TimeBonus at the friend's
				// position.
				GameData.Instance.timeLeft += 2;
				TimeBonus tb = Instantiate(bonusPrefab) as TimeBonus;
				tb.StartAnimation(col.transform.position);
			}
			if(multiplayer && GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab)
			{
				// Both players decrement player 0's counter, which is the only one Update checks.
				if(playerNum == 0) friendCount--;
				else opponent.friendCount--;
			}
			
			//skip point prompt for angel mode multiplayer
			if(multiplayer && GameData.Instance.mpGame.gameMode == GameMode.Normal && angel) return;
			
			GameData.Instance.friendlyTouched = true;
			scoreSound.Play();
			score++;
			if(playerNum == 0) StartCoroutine("ShowPoint");
			else StartCoroutine("ShowPoint2");
			Destroy(col.gameObject);
		}
	}
	
	private void UpdateGameObjects()
	{
		//create enemies and usually friends
		if(multiplayer)
		{
			// The dispatch depends on the mode; single player and Normal mode both use the regular
			// schedule.
			if(GameData.Instance.mpGame.gameMode == GameMode.EggBomber) //not a normal multiplayer mode 
			{
				UpdateGameObjectsBomber();
			}
			else if(GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding)
			{
				UpdateGameObjectsLastStanding();
			}
			else if(GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab)
			{
				//for friendly egg grab enemies must be created before the friends
				for(int i = 0; i < 15; i++)
				{
					Enemy e = Instantiate(enemyPrefab) as Enemy;
					e.name = "Enemy";
					
					//flip half of the enemies
					if(i%2 == 0)
					{
						e.flipped = true;
						e.transform.Rotate(new Vector3(180, 0, 0));
					}
				}
				
				UpdateGameObjectsFriendGrab();
			}
			else UpdateGameObjectsRegular();
		}
		else UpdateGameObjectsRegular();	
	}
	
	/// <summary>
	/// Example: at nest 5 a friend and a second enemy spawn. At nest 10 a bomb spawns, enemyWave
	/// drops to 1 and only a friend spawns. At nest 25 the enemy speed factor also rises by 0.25.
	/// With 0 nests, as at match start, two enemies spawn.
	/// </summary>
	private void UpdateGameObjectsRegular()
	{
		//create friend seperately
		if(GameData.Instance.nestsGrabbed > 0 && GameData.Instance.nestsGrabbed % 10 == 0) 
		{
			enemyWave = 1;
			Instantiate (bombPrefab);
		}
		if(GameData.Instance.nestsGrabbed > 0 && GameData.Instance.nestsGrabbed % 25 == 0) GameData.Instance.enemySpeedFactor += .25f;
		if(GameData.Instance.nestsGrabbed > 0 && GameData.Instance.nestsGrabbed % 5 == 0) //create friend
		{
			Enemy e = Instantiate (friendPrefab) as Enemy;
			e.name = "Friend";
			//flip friend
			if(playerNum == 1)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
		}
		else //create enemy
		{
			Enemy e = Instantiate (enemyPrefab) as Enemy;
			e.name = "Enemy";
			//flip enemy
			if(playerNum == 1)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
		}
		if(enemyWave == 2) //create second enemy
		{
			Enemy e = Instantiate (enemyPrefab) as Enemy;
			e.name = "Enemy";
			if(playerNum == 1)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
		}
	}
	
	private void UpdateGameObjectsBomber()
	{
		// The modulus test is also true at zero, so the call from StartMultiplayerGame spawns a
		// bomb as the match begins.
		if(GameData.Instance.nestsGrabbed % 5 == 0) //only want to create bomb
		{
			Instantiate (bombPrefab);
		}
	}
	
	private void UpdateGameObjectsLastStanding()
	{
		if(GameData.Instance.nestsGrabbed >= 1 && GameData.Instance.nestsGrabbed % 5 == 0)
		{
			Instantiate (bombPrefab);
		}

		// The first call, with nestsGrabbed at 0, spawns 10 enemies; every later nest spawns 3.
		int enemiesToCreate = 10;
		if(GameData.Instance.nestsGrabbed >= 1) enemiesToCreate = 3;

		for(int i = 0; i < enemiesToCreate; i++)
		{
			Enemy e = Instantiate(enemyPrefab) as Enemy;
			e.name = "Enemy";
			
			//flip half of the enemies
			if(i%2 == 0 && playerNum == 0)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
			if(i%2 != 0 && playerNum == 1)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
		}
	}

	private void UpdateGameObjectsFriendGrab()
	{
		// Indices 0, 2 and 4 are flipped, so 3 of the 5 friends face the other side.
		for(int i = 0; i < 5; i++)
		{
			Enemy e = Instantiate(friendPrefab) as Enemy;
			e.name = "Friend";
			
			//flip half of the friends
			if(i%2 == 0)
			{
				e.flipped = true;
				e.transform.Rotate(new Vector3(180, 0, 0));
			}
		}
		
		//keep track of how many friends players currently have
		friendCount = 5;
	}

	public void ResetGame()
	{
		// This works only because PlayerDeath is started by string name; a pending revival or game
		// over is cancelled.
		StopCoroutine("PlayerDeath");
		RevivePlayer();

		egg.GetComponent<SpriteRenderer>().color = Color.white;
		revived = true;
		
		//for online
		if(multiplayer)
		{
			if(flare != null) flare.Stop();
			if(angelSound != null) angelSound.Stop();
			
			if(playerNum == 0)
			{
				transform.position = new Vector2(0f , -5f);
			}
			else
			{
				transform.position = new Vector2(0f, 5f);
			}
			
			// Normal and FriendlyEggGrab keep the score here.
			if(GameData.Instance.mpGame.gameMode == GameMode.EggBomber ||
				GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding) score = 0;
		}
		else
		{
			transform.position = new Vector2(0f , -2f);
			score = 0;
		}
		
		if(bombCollider != null) bombCollider.collider2D.enabled = false;
		if(nest != null) nest.GetComponent<SpriteRenderer>().sortingOrder = 1;
		enemyWave = 2;
		// The nest counter is shared through GameData, so resetting either player restarts the
		// spawn schedule for both.
		GameData.Instance.nestsGrabbed = 0;
		bombs = 0;
		touchingNest = false;
		multiplayerGameStarted = false;
		won = false;
		angel = false;
	}
	
	/// <summary>
	/// Reverses the visual and collider changes made by PlayerDeath; it does not touch revived or
	/// the tint.
	/// </summary>
	private void RevivePlayer()
	{
		gameObject.collider2D.enabled = true;
		
		eyes.SetActive(true);
		mouth.SetActive(true);
		hair.SetActive(true);
		shadow.SetActive(true);
		
		egg.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
		egg.GetComponent<SpriteRenderer>().sortingOrder = 1;
		egg.GetComponent<Animator>().Play("PlayerBreath");
		
		dead = false;
	}
	
	private float GetAngle(Vector2 pos)
	{
		// The result is in radians, measured from the positive x axis.
		return Mathf.Atan2(pos.y, pos.x);
	}

	private void SetFacePosition(float angle)
	{
		Vector2 newPos;
			
		// The face is offset 0.5 units toward the drag direction; for example angle 0 gives (0.5,
		// 0).
		newPos.x = (0.5f) * Mathf.Cos(angle);
		newPos.y = (0.5f) * Mathf.Sin(angle);
			
		
		// The y offset is mirrored for player 1, whose side of the field is mirrored.
		if(playerNum == 1) newPos.y = -newPos.y;
			
		eyes.transform.localPosition = Vector2.Lerp(eyes.transform.localPosition, newPos, Time.deltaTime * faceSpeed);
		mouth.transform.localPosition = Vector2.Lerp(mouth.transform.localPosition, newPos, Time.deltaTime * faceSpeed);
	}
	
	public void TimeUp()
	{
		// Only player 0 stops the music and sets gameOver, so when both players hit the time limit
		// the sound plays once.
		if(playerNum == 0) 
		{
			MusicHandler.StopMusic();
			gameOverSound.Play(); //avoids multiple sounds playing from the two players
			GameData.Instance.gameOver = true;
		}
		
		if(!multiplayer)
		{
			 GameData.Instance.UpdateScore(score);
		}
		else if(score > opponent.score)
		{
			 won = true;
			 winCount += score; //have to be capture here before vote (resetting score) comes in
		}
		
		if(explosion.isPlaying) explosion.Stop();
		// A time scale of zero freezes scaled timers and movement until it is set back elsewhere.
		Time.timeScale = 0;
	}
	
	IEnumerator StartExplosion()
	{
		// The counters are zeroed before the collider is enabled, so the checks after the 0.6 s
		// window read only what built up during this blast.
		GameData.Instance.enemiesHit = 0;
		GameData.Instance.friendsHit = 0;
		attacking = true;
		
		//play random attack sound
		int chance = SingleRandom.Instance.Next(100);
		// A draw from 0 to 99 below 50 gives an even split between the two sounds.
		if(chance < 50) attack1Sound.Play();
		else attack2Sound.Play();
		
		explosion.transform.position = transform.position;
		explosion.Play();
		bombCollider.transform.position = transform.position;
		bombCollider.collider2D.enabled = true;
		
		// The blast collider stays active for 0.6 s of scaled time.
		yield return new WaitForSeconds(.6f);
		
		bombCollider.collider2D.enabled = false;
		explosion.Stop();
		attacking = false;
		
		if(GameData.Instance.gameType != GameType.Multiplayer)
		{
			if(GameData.Instance.enemiesHit >= 6)
			{
				GameData.Instance.poachAchieve = true;
				SocialHandler.UnlockAchievement(Achievements.EggPoacher);
				GameData.Instance.SaveData();
			}
			if(GameData.Instance.enemiesHit >= 8)
			{
				GameData.Instance.superPoachAchieve = true;
				SocialHandler.UnlockAchievement(Achievements.SuperEggPoacher);
				GameData.Instance.SaveData();
			}
			if(GameData.Instance.friendsHit >= 2)
			{
				GameData.Instance.rottenAchieve = true;
				SocialHandler.UnlockAchievement(Achievements.RottenEgg);
				GameData.Instance.SaveData();
			}
			if(GameData.Instance.friendsHit >= 3)
			{
				GameData.Instance.evilGoodAchieve = true;
				SocialHandler.UnlockAchievement(Achievements.EvilGoodEgg);
				GameData.Instance.SaveData();
			}
		}
	}
	
	IEnumerator DisableBomb()
	{
		yield return new WaitForSeconds(.5f);
		canBomb = false;
	}
	
	IEnumerator PlayerDeath()
	{
		// A protected egg skips the whole death sequence.
		if(!revived) yield break;
		
		deathSound.Play();
		
		
		gameObject.collider2D.enabled = false;
		
		eyes.SetActive(false);
		mouth.SetActive(false);
		hair.SetActive(false);
		shadow.SetActive(false);
		
		if(multiplayer)
		{
			if(GameData.Instance.mpGame.gameMode == GameMode.EggBomber || GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding)
			{
				// In these modes the first player to die hands the win to the opponent unless this
				// player has already won.
				if(!won)
				{
					opponent.won = true;
					opponent.winCount++;
				}
			}
		}
		
		//set layers
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(transform.position);
		// Maps the viewport height to depth: the bottom of the screen (0) gives z 5, the top (1)
		// gives 0, and 0.5 gives 2.5 with a sortingOrder of 250.
		float newZPos = ConvertScale(viewportPos.y, 0, 1, 5, 0);
		transform.position = new Vector3(transform.position.x, transform.position.y, newZPos);
		
		egg.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
		egg.GetComponent<SpriteRenderer>().sortingOrder = (int)(newZPos * 100);
		egg.GetComponent<Animator>().Play("PlayerDeath");
		
		nest.UpdateZ();

		yield return new WaitForSeconds(1f);

		if(multiplayer)
		{
			// A revival always happens in FriendlyEggGrab; in Normal mode it happens only if the
			// opponent is neither an angel nor dead.
			if(GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab ||
			   (GameData.Instance.mpGame.gameMode == GameMode.Normal && !opponent.angel && !opponent.dead))
			{
				float startAlpha = egg.GetComponent<SpriteRenderer>().color.a;
				
				float t = 0f;
				while(t < 1f)
				{
					egg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, Mathf.Lerp(startAlpha, 0f, t));
					yield return null;
					// The alpha drops from its start value to 0 over about 2 seconds of scaled
					// time.
					t += Time.deltaTime / 2f;		
				}
			
				// revived is cleared before RevivePlayer sets dead to false, so the egg comes back
				// protected until it moves 1.75 units away.
				revived = false;
				
				RevivePlayer();
				
				//play rez
				flare.transform.position = transform.position;
				flare.Play();
				angelSound.Play();
				
				if(GameData.Instance.mpGame.gameMode == GameMode.Normal) angel = true;
				
				revivePoint = transform.position;
				
				//give player protection by making them slightly transparent
				egg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, .5f);
				yield break;
			}
		}
		
		MusicHandler.StopMusic();
		gameOverSound.Play();
		GameData.Instance.gameOver = true;
		GameData.Instance.UpdateScore(score);
		
		if(explosion.isPlaying) explosion.Stop();
		
		// In Normal mode the winner needs a strictly higher score, and this player's score is
		// added to winCount either way.
		if(multiplayer && GameData.Instance.mpGame.gameMode == GameMode.Normal)
		{
			if(score > opponent.score)
			{
				won = true;
			}
			winCount+= score;
		}
		
		Time.timeScale = 0;
	}

	IEnumerator BulletTime()
	{
		// WaitForSeconds counts scaled time, so at 0.4 the 5 seconds last about 12.5 real seconds.
		Time.timeScale = .4f;
		yield return new WaitForSeconds(5);
		// Normal speed is not restored after game over, so the freeze stays.
		if(!GameData.Instance.gameOver)Time.timeScale = 1;
	}
	
	IEnumerator ShowPoint()
	{
		//animate points, destroy after goal
		float goalY = transform.position.y + 2f;
		one.transform.position = transform.position;
		one.SetActive(true);


		float speed = 3f;
		float alpha = 1f;
		
		// Moving 2 units at 3 units per second takes about 0.67 s; alpha falls by 1.5 per second
		// over that time and reaches about 0.
		while(one.transform.position.y < goalY)
		{
			alpha -= Time.deltaTime * (speed / 2f); 
			one.transform.position += new Vector3(0, Time.deltaTime * speed, 0);
			one.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
			yield return null;
		}
		
		one.SetActive(false);
	}
	
	IEnumerator ShowPoint2()
	{
		//animate points, destroy after goal
		float goalY = transform.position.y - 2f;
		one.transform.position = transform.position;
		one.SetActive(true);
		
		
		float speed = 3f;
		float alpha = 1f;
		
		// This mirrors ShowPoint for player 1: the popup sinks 2 units instead of rising.
		while(one.transform.position.y > goalY)
		{
			alpha -= Time.deltaTime * (speed / 2f); 
			one.transform.position -= new Vector3(0, Time.deltaTime * speed, 0);
			one.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
			yield return null;
		}
		
		one.SetActive(false);
	}
	
	IEnumerator StartLevel(string level)
	{
		// The load waits for the confirm sound to finish; with no sound set it loads at once.
		if(confirmSound != null)
		{
			confirmSound.Play();
			while(confirmSound.isPlaying)
			{
				yield return null; //wait until its done
			}
		}
		
		Application.LoadLevel(level); //start real game
	}
	
	public static float ConvertScale(float old_value, float old_min, float old_max, float new_min, float new_max)
	{
		// This is a linear remap; for example (0.25, 0, 1, 5, 0) gives 0.25 × -5 + 5 = 3.75. When
		// old_max equals old_min the float division gives infinity or NaN rather than an
		// exception.
		return ( ( (old_value - old_min) / (old_max - old_min) ) * (new_max - new_min) ) + new_min;
	}

}
