/*
 * Drives the two-player scene. Start keeps the screen in its current portrait orientation, scales
 * layout sizes to the screen height and resets match and round state in GameData.Instance and on
 * both PlayerEgg objects. Update runs the countdown for the timed mode. OnGUI picks which
 * MultiplayerUI screen to draw for each player from the round, the win counts and the gameOver
 * flag. GoBack, ResetMultiplayer and ResetGame are public entry points for leaving or starting
 * over, and OnDestroy restores rotation and clears the round.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerCamera : MonoBehaviour {
	public Nest nest;
	public PlayerEgg player1;
	public PlayerEgg player2;
	
	public Texture2D deadImage;
	public Texture2D buttonImage;
	public Texture2D shadeImg;
	public Texture2D rulesImg;
	public Texture2D winTexture;
	public Texture2D loseTexture;
	public Texture2D drawTexture;
	public Texture2D eggBomberText;
	public Texture2D lastEggText;
	public Texture2D topScoreText;
	public Texture2D friendlyGrabText;
	public Font font;	
	public GUISkin dialogSkin;
	public GameObject fg;
	public GameObject bg;
	public GameObject timer;
	public GameObject instructions;
	public AudioSource confirmSound;
	public AudioSource clickSound;
	public AudioSource backSound;
	
	private int deadWidth;
	private int deadHeight;
	private int timeWidth;
	private int timeHeight;
	private int recordWidth;
	private int recordHeight;
	private int deadTextOffset;
	private int deadImageOffset;
	private int hudOffsetY;
	private int hudWidth;
	private int scoreOffsetX;
	private int scoreOffsetY;
	private int buttonSpace;
	private int buttonOffset;
	private int buttonWidth;
	private int buttonHeight;
    private int buttonSize;
	private int imageWidth;
	private int imageHeight;
	private int fontSize;
	private int pauseSize;
	
	private bool isRunning;
	private bool instructionsUp;
	
	// Use this for initialization
	void Start () {
		// Only the portrait orientation the device is in now stays allowed during play; OnDestroy
		// undoes this.
		DisableRotation();
		
		// Uses the same 2048-tall reference as the menu, so at Screen.height 1024, pauseSize is 90
		// and hudOffsetY is 59.
		float screenScaleY = Screen.height / 2048.0f;
		float screenScaleX = Screen.height / 1536.0f;
		
		fontSize = (int)(60 * screenScaleY);
		deadWidth = (int)(710 * screenScaleX);
		deadHeight = (int)(486 * screenScaleY);
		timeWidth = (int)(1022 * screenScaleX);
		timeHeight = (int)(458 * screenScaleY);
		deadTextOffset = (int)(568 * screenScaleY);
		deadImageOffset = (int)(424 * screenScaleY);
		recordWidth = (int)(189 * screenScaleX);
		recordHeight = (int)(60 * screenScaleY);
		buttonSpace = (int)(0 * screenScaleX);
		buttonOffset = (int)(500 * screenScaleY);
		buttonWidth = (int)(400 * screenScaleX);
		buttonHeight = (int)(120 * screenScaleY);
		imageWidth = (int)(304 * screenScaleX);
		imageHeight = (int)(40 * screenScaleX);
		scoreOffsetX = (int)(234 * screenScaleX);
		scoreOffsetY = (int)(200 * screenScaleY);
		pauseSize = (int)(180 * screenScaleY);
		hudWidth = (int)(800 * screenScaleX);
		hudOffsetY = (int)(118 * screenScaleY);
		buttonSize = (int)(180 * screenScaleY);
		
		bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
		fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
		
		MultiplayerUI.Start();
		
		// Entering the scene starts a fresh match without an interstitial, whereas
		// ResetMultiplayer shows one by default.
		ResetMultiplayer(false);
		ResetGame();
		
		if (GameData.Instance.adsOn)
			AppLovin.HideAd();
			
		// While the instructions are up, the timer object is hidden and OnGUI draws nothing; the
		// first touch in Update reverses all three.
		if (GameData.Instance.mpInstructions)
		{
			instructions.SetActive(true);
			timer.SetActive(false);
			instructionsUp = true;
		}
		else
		{
			instructions.SetActive(false);
			timer.SetActive(true);
			instructionsUp = false;
		}
	}
	
	void OnDestroy()
	{
		EnableRotation();
		// Time.timeScale is global, and ResetGame sets it back to 1, so leaving while paused does
		// not carry a zero time scale into the next scene.
		ResetGame();
	}
	
	// Update is called once per frame
	void Update () {
		foreach (Touch aTouch in Input.touches) 
		{
			if (instructionsUp && aTouch.phase == TouchPhase.Began)
			{
				backSound.Play();
				instructionsUp = false;
				instructions.SetActive(false);
				timer.SetActive(true);
			}
		}
		
		//timer
		if (GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab && 
			!GameData.Instance.gameOver && player1.multiplayerGameStarted)
		{
			// Time.deltaTime is scaled, so the countdown stops while paused at timeScale 0. On
			// reaching zero it clamps timeLeft and tells both players time is up.
			GameData.Instance.timeLeft -= Time.deltaTime;
			if (GameData.Instance.timeLeft <= 0)
			{
				GameData.Instance.timeLeft = 0;
				player1.TimeUp();
				player2.TimeUp();
			}
		}	
	}
	
	void OnGUI()
	{
		// Nothing is drawn until adDone is set, which MenuCamera.Start does.
		if (!GameData.Instance.adDone || instructionsUp)
			return;

		// The skin is set first so that the "PauseButton" style string is looked up in dialogSkin.
		GUI.skin = dialogSkin;
		GUI.skin.font = font;
		GUI.skin.label.fontSize = fontSize;
		
		// Pre-game screens appear only in round 1 before play starts, and each screen is drawn
		// once per player.
		if (GameData.Instance.mpGame.round == 1 && !player1.multiplayerGameStarted)
		{			
			MultiplayerUI.DrawMainUI(this, player1);
			MultiplayerUI.DrawMainUI(this, player2);
		}
		
		if (!GameData.Instance.gameOver)
		{
			if (player1.multiplayerGameStarted)
			{
				if  (GUI.Button(new Rect(Screen.width/2+hudWidth/2-pauseSize,Screen.height-hudOffsetY-pauseSize/3, 
					pauseSize, pauseSize), string.Empty, "PauseButton")) 
				{
					confirmSound.Play();
					// Pausing freezes game time and mutes all audio through the global
					// AudioListener; resuming sets both back to 1.
					if (GameData.Instance.paused)
					{
						GameData.Instance.paused = false;
						Time.timeScale = 1;
						AudioListener.volume = 1;
					}
					else
					{
						GameData.Instance.paused = true;
						Time.timeScale = 0;
						AudioListener.volume = 0;
					}
				}
			}
				
			if (GameData.Instance.paused)				
			{
				MultiplayerUI.DrawPauseUI(this, player1);
				MultiplayerUI.DrawPauseUI(this, player2);
			}
		}
		else
		{	
			if (GameData.Instance.mpGame.gameMode == GameMode.EggBomber ||
				GameData.Instance.mpGame.gameMode == GameMode.LastEggStanding)
			{
				// These modes end the match on wins. With roundsToWin 3 and wins of 2 and 1, the
				// larger count 2 is below 3, so only the round-over screen shows.
				if (Mathf.Max(player1.winCount, player2.winCount) < GameData.Instance.mpGame.roundsToWin)
				{
					MultiplayerUI.DrawRoundOverUI(this, player1);
					MultiplayerUI.DrawRoundOverUI(this, player2);
				}
				else
				{
					MultiplayerUI.DrawGameOverUI(this, player1);
					MultiplayerUI.DrawGameOverUI(this, player2);
				}
			}
			
			if (GameData.Instance.mpGame.gameMode == GameMode.FriendlyEggGrab ||
				GameData.Instance.mpGame.gameMode == GameMode.TeamEggGrab)
			{
				// Egg Grab modes end on round count instead. With roundsTotal 3, round 2 shows
				// round-over and round 3 shows game-over.
				if (GameData.Instance.mpGame.round < GameData.Instance.mpGame.roundsTotal)
				{
					MultiplayerUI.DrawRoundOverUI(this, player1);
					MultiplayerUI.DrawRoundOverUI(this, player2);
				}
				else
				{
					MultiplayerUI.DrawGameOverUI(this, player1);
					MultiplayerUI.DrawGameOverUI(this, player2);
				}
			}
		}
	}
	
	IEnumerator StartLevel(string level)
	{
		// isRunning makes GoBack ignore repeat presses while the confirm sound plays.
		isRunning = true;
		confirmSound.Play();
		while (confirmSound.isPlaying)
			yield return null;
		Application.LoadLevel(level);
		isRunning = false;		
	}
	
	public void GoBack()
	{
		if (!isRunning)
			StartCoroutine(StartLevel("MainMenu"));
	}
	
	/// <summary>
	/// Starts a new match: round 1, with zero wins and scores for both players. Per-round state is
	/// left to ResetGame.
	/// </summary>
	public void ResetMultiplayer(bool showad = true)
	{
		GameData.Instance.mpGame.round = 1;
		
		player1.winCount = 0;
		player2.winCount = 0;
		
		player1.score = 0;
		player2.score = 0;
		
		if (showad)
			AdHandler.ShowInterstitial("MultiplayerGame");
	}
	
	public void ResetGame ()
	{
		if (!MusicHandler.play && GameData.Instance.musicOn)
			MusicHandler.StartMusic();
			
		// FindObjectsOfType returns an empty array when no objects match, so each loop simply does
		// nothing.
		Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		foreach (Enemy enemy in enemies)
			Destroy (enemy.gameObject);
		
		Bomb[] bombs = FindObjectsOfType(typeof(Bomb)) as Bomb[];
		foreach (Bomb bomb in bombs)
			Destroy(bomb.gameObject);
			
		TimeBonus[] bonuses = FindObjectsOfType(typeof(TimeBonus)) as TimeBonus[];
		foreach (TimeBonus bonus in bonuses)
			Destroy(bonus.gameObject);
			
		if (player1 != null)
			player1.ResetGame ();
			
		if (player2 != null)
			player2.ResetGame ();
		
		// The nest returns to the origin and is re-enabled for the new round.
		if (nest != null)
		{
			nest.Enable();
			nest.transform.position = Vector2.zero;
			nest.avoidPos = Vector2.zero;
		}
		
		GameData.Instance.gameType = GameType.Multiplayer;
		GameData.Instance.gameOver = false;
		GameData.Instance.nestsGrabbed = 0;
		GameData.Instance.enemySpeedFactor = 1;
		
		// Every round's timer starts at 60 seconds, and any leftover pause is undone.
		GameData.Instance.timeLeft = 60f;
		
		Time.timeScale = 1;
	}

	void DisableRotation()
	{
	    // Autorotation keeps only the portrait variant that matches the current orientation.
	    // Setting AutoRotation then applies these limits.
	    Screen.autorotateToPortraitUpsideDown = Screen.orientation == ScreenOrientation.PortraitUpsideDown;
	    Screen.autorotateToPortrait = Screen.orientation == ScreenOrientation.Portrait;
	    Screen.autorotateToLandscapeLeft = false;
	    Screen.autorotateToLandscapeRight = false;
	    Screen.orientation = ScreenOrientation.AutoRotation;
	}
	void EnableRotation()
	{
	    // Both portrait orientations are allowed again, and landscape stays off.
	    Screen.autorotateToPortraitUpsideDown = true;
	    Screen.autorotateToPortrait = true;
	    Screen.autorotateToLandscapeLeft = false;
	    Screen.autorotateToLandscapeRight = false;
	    Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
