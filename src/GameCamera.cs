/*
 * Draws the in-game HUD, pause menu and game-over screen with Unity's immediate-mode GUI, and
 * resets a round. It shares all game state through GameData.Instance. Start converts fixed layout
 * sizes to pixels once, from the screen height. Each frame, Update shows the titles and record
 * marker and counts down the Rush timer. OnGUI then draws one screen: the pause screen when
 * paused, the HUD while playing, and the results screen after game over. ResetGame clears enemies,
 * bombs and time bonuses, resets the player and nests, and returns GameData to the no-mode state,
 * optionally showing an interstitial ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour
{
	public Nest nest;
	public Nest nest2;
	public PlayerEgg player1;
	public Texture2D deadImage;
	public Texture2D buttonImage;
	public Texture2D bombImage;
	public Texture2D timeImage;
	public Font font;
	public GUISkin dialogSkin;
	public GameObject record;
	public GameObject classicTitle;
	public GameObject rushTitle;
	public GameObject fg;
	public GameObject bg;
	public AudioSource confirmSound;
	public AudioSource clickSound;
	
	/// <summary>
	/// These pixel sizes are set only in Start, so OnGUI keeps using the screen height seen at
	/// startup.
	/// </summary>
	int deadWidth;
	int deadHeight;
	int timeWidth;
	int timeHeight;
	int recordWidth;
	int recordHeight;
	int deadTextOffset;
	int deadImageOffset;
	int hudOffsetY;
	int hudWidth;
	int bombOffsetY;
	int bombSize;
	int scoreOffsetX;
	int scoreOffsetY;
	int buttonSpace;
	int buttonOffset;
	int buttonWidth;
	int buttonHeight;
	int buttonSize;
	int imageWidth;
	int imageHeight;
	int fontSize;
	int pauseSize;
	void Start()
	{
		// Two scale factors from screen height: screenScaleY maps a 2048-pixel-tall layout,
		// screenScaleX a 1536-pixel one. On a 1024-high screen they are 0.5 and about 0.667, so
		// fontSize becomes 30 and deadWidth 473.
		var screenScaleY = Screen.height/2048f;
		var screenScaleX = Screen.height/1536f;
		
        fontSize = (int)(60f * screenScaleY);

        deadWidth = (int)(710f * screenScaleX);
        deadHeight = (int)(486f * screenScaleY);

        timeWidth = (int)(1022f * screenScaleX);
        timeHeight = (int)(458f * screenScaleY);

        deadTextOffset = (int)(568f * screenScaleY);
        deadImageOffset = (int)(424f * screenScaleY);

        recordWidth = (int)(189f * screenScaleX);
        recordHeight = (int)(60f * screenScaleY);

        // With buttonSpace at zero, PLAY AGAIN ends and MAIN MENU begins exactly at the horizontal
        // centre.
        buttonSpace = (int)(0f * screenScaleX);
        buttonOffset = (int)(500f * screenScaleY);
        buttonWidth = (int)(400f * screenScaleX);
        buttonHeight = (int)(120f * screenScaleY);

        imageWidth = (int)(304f * screenScaleX);
        imageHeight = (int)(40f * screenScaleX);

        scoreOffsetX = (int)(234f * screenScaleX);
        scoreOffsetY = (int)(200f * screenScaleY);
        bombOffsetY = (int)(10f * screenScaleY);
        bombSize = (int)(120f * screenScaleY);
        pauseSize = (int)(180f * screenScaleY);
		hudWidth = (int)(800f*screenScaleX);
		hudOffsetY = (int)(118f*screenScaleY);

		buttonSize = (int)(180f*screenScaleY);

		// The record marker stays hidden until Update sees a new record at game over.
		record.SetActive(false);
		bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
		fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;

		// OnGUI draws nothing while adDone is false, so this lets the GUI appear at once.
		GameData.Instance.adDone = true;
		// Puts the scene into the no-mode state without showing an ad.
		ResetGame(false);
	}

	void OnDestroy()
	{
		// Clears the round fields in GameData and sets Time.timeScale back to 1 when this object
		// goes away, for example when a new level loads.
		ResetGame(false);
	}
	
	void Update()
	{
		if(GameData.Instance.newRecord && GameData.Instance.gameOver)
			record.SetActive(true);
		else record.SetActive(false);
		
		if(GameData.Instance.gameType == GameType.None)
		{
			classicTitle.SetActive(true);
			rushTitle.SetActive(true);
		}
		else
		{
			classicTitle.SetActive(false);
			rushTitle.SetActive(false);
		}

		//Rush time
		if(GameData.Instance.gameType == GameType.Rush && !player1.dead && !GameData.Instance.gameOver)
		{
			// Time.deltaTime is zero while paused (timeScale 0), so the countdown stops. Once it
			// reaches zero it is clamped, and TimeUp is called again each frame until dead or
			// gameOver becomes true.
			GameData.Instance.timeLeft -= Time.deltaTime;
			if(GameData.Instance.timeLeft <= 0f)
			{
				GameData.Instance.timeLeft = 0f;
				player1.TimeUp();
			}
		}
	}
	
	void OnGUI()
	{
		if(!GameData.Instance.adDone)
			return;
			
		GUI.skin = dialogSkin;
		GUI.skin.font = font;
		GUI.skin.label.fontSize = fontSize;
		// For a fontSize of 30 the text shadow falls 3 pixels right and down.
		int shadowOffset = fontSize/10;
		// x is the left edge of the HUD strip; the bomb icons advance it to the right.
		float x = Screen.width/2 - hudWidth/2;

		if(GameData.Instance.paused)
		{
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			ShadowAndOutline.DrawShadow(new Rect(0, Screen.height/2 - fontSize*0.75f, Screen.width, fontSize*1.5f), "-PAUSED-", GUI.skin.label, Color.white, Color.black, new Vector2(shadowOffset, shadowOffset));
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			// Total width of the minus button, label and plus button, used to centre the row. With
			// fontSize 30, imageWidth 202 and buttonSize 90 it is 60 + 323.2 + 22 = 405.2.
			var sensitivityWidth = fontSize*2 + imageWidth*1.6f + buttonSize/4;
			var sensitivityStart = Screen.width/2 - sensitivityWidth/2;

			//sensitivity decrement button
			if(GUI.Button(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "-", GUI.skin.label))
			{
				clickSound.Play();
					
				// The value only goes down while above 0.1. A float just above 0.1, such as
				// 0.1000001, would drop almost to zero, so any result under 0.05 is snapped back
				// to 0.1.
				if(GameData.Instance.sensitivity > 0.1f)
				{
					GameData.Instance.sensitivity -= 0.1f;
					if(GameData.Instance.sensitivity < 0.05f)
						GameData.Instance.sensitivity = 0.1f;
					// Each change is saved at once.
					GameData.Instance.SaveData();
				}
			}
			// Drawn after the button on the same rect, so the outlined glyph sits on top of the
			// button's plain text.
			ShadowAndOutline.DrawOutline(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "-", GUI.skin.label, Color.black, Color.white, fontSize/8, true, false);
			
			sensitivityStart += fontSize + buttonSize/4;

			ShadowAndOutline.DrawOutline(new Rect(sensitivityStart, fontSize, imageWidth*1.5f, buttonSize), "Control Sensitivity:\n" + GameData.Instance.sensitivity.ToString("0.0"), GUI.skin.label, Color.black, Color.white, fontSize/8);

			// Moves to the right end of the row so the plus button lines up with the end of the
			// label.
			sensitivityStart +=  fontSize + imageWidth*1.6f - buttonSize;

			//sensitivity increment button
			if(GUI.Button(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "+", GUI.skin.label))
			{
				clickSound.Play();
				
				// Steps up by 0.1 and is capped at 5.
				if(GameData.Instance.sensitivity < 5f)
				{
					GameData.Instance.sensitivity += 0.1f;
					if(GameData.Instance.sensitivity > 5f)
						GameData.Instance.sensitivity = 5f;	
					GameData.Instance.SaveData();
				}
			}
			ShadowAndOutline.DrawOutline(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "+", GUI.skin.label, Color.black, Color.white, fontSize/8, true, false);
		}
		else if(!GameData.Instance.gameOver)
		{
			// Draws one icon per remaining bomb. Each step is bombSize/2 + fontSize/2, so with
			// sizes 60 and 30 it is 45 pixels and neighbouring icons overlap by 15.
			for(int i = 0; i < player1.bombs; ++i)
			{
				GUI.Label(new Rect(x, bombOffsetY, bombSize, bombSize), bombImage);
				x += bombSize/2 + fontSize/2;
			}
			
			GUI.skin.label.fontSize = (int)(fontSize * 0.8f);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - hudWidth/2, hudOffsetY - fontSize*2, hudWidth, buttonSize), GameData.Instance.spendingPoints.ToString("N0") + " SP", GUI.skin.label, Color.black, Color.green, fontSize/8);
			
			GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			// SCORE is left-aligned and HIGH SCORE centred within the same rect; the leading
			// spaces push the high score a little to the right of centre.
			ShadowAndOutline.DrawShadow(new Rect(Screen.width/2 - hudWidth/2, hudOffsetY, hudWidth, fontSize*1.5f), "SCORE: " + player1.score, GUI.skin.label, Color.white, Color.black, new Vector2(shadowOffset, shadowOffset));
			
			
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			// Shows the classic top score by default, the Rush top score in Rush, and N/A before a
			// mode is chosen.
			string topScore = GameData.Instance.topScore.ToString("N0");
			if(GameData.Instance.gameType == GameType.Rush)
				topScore = GameData.Instance.topScoreRush.ToString("N0");
			if(GameData.Instance.gameType == GameType.None)
				topScore = "N/A";
			ShadowAndOutline.DrawShadow(new Rect(Screen.width/2 - hudWidth/2, hudOffsetY, hudWidth, fontSize*1.5f), "     HIGH SCORE: " + topScore, GUI.skin.label, Color.white, Color.black, new Vector2(shadowOffset, shadowOffset));			
			
			if(GameData.Instance.gameType == GameType.Rush)
				ShadowAndOutline.DrawShadow(new Rect(Screen.width/2 - hudWidth/2, hudOffsetY + fontSize*1.5f, hudWidth, fontSize*2.5f), "<size=" + fontSize*2.5f + ">" + GameData.Instance.timeLeft.ToString("N1") + "</size>", 
				                            dialogSkin.GetStyle("Timer"), Color.white, Color.black, new Vector2(shadowOffset, shadowOffset));
				
		}
		
		//Pause button
		if(!GameData.Instance.gameOver)
		{
			// The pause button sits at the right end of the HUD strip, both while playing and
			// while paused. It freezes or restores game time and all audio together.
			if(GUI.Button(new Rect(Screen.width/2 + hudWidth/2 - pauseSize, hudOffsetY - pauseSize/4, pauseSize, pauseSize), string.Empty, "PauseButton"))
			{
				confirmSound.Play();
				if(GameData.Instance.paused)
				{
					GameData.Instance.paused = false;
					Time.timeScale = 1f;
					AudioListener.volume = 1f;
				}
				else
				{
					GameData.Instance.paused = true;
					Time.timeScale = 0f;
					AudioListener.volume = 0;
				}	
				
			}
			// Returning here keeps the results screen from being drawn until game over.
			return;
		}
		
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		
		//draw image covering upper half of screen (dead image)
		if(GameData.Instance.gameType == GameType.Rush && !player1.dead)
			GUI.Label(new Rect(Screen.width/2 - timeWidth/2, Screen.height/2 - deadImageOffset, timeWidth, timeHeight), timeImage);
		else
		{
			ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - deadWidth/2, Screen.height/2 - deadTextOffset, deadWidth, deadHeight), "<size=" + fontSize*0.75 + ">YOU</size>\nARE", GUI.skin.label, Color.black, Color.white, fontSize/8);
			GUI.Label(new Rect(Screen.width/2 - deadWidth/2, Screen.height/2 - deadImageOffset, deadWidth, deadHeight), deadImage);
		}

		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		// Labels start scoreOffsetX left of centre. The values use a rect of deadWidth that ends
		// scoreOffsetX right of centre, so they are right-aligned to that edge.
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - scoreOffsetX, Screen.height/2 + scoreOffsetY, deadWidth, fontSize*1.5f), "SCORE", GUI.skin.label, Color.black, Color.white, fontSize/8);
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - scoreOffsetX, Screen.height/2 + scoreOffsetY + fontSize*1.5f, deadWidth, fontSize*1.5f), "TOP SCORE", GUI.skin.label, Color.black, Color.white, fontSize/8);
		
		GUI.skin.label.alignment = TextAnchor.UpperRight;
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 + scoreOffsetX - deadWidth, Screen.height/2 + scoreOffsetY, deadWidth, fontSize*1.5f), player1.score.ToString("N0"), GUI.skin.label, Color.black, Color.white, fontSize/8);
		
		string bestScore = GameData.Instance.topScore.ToString("N0");
		if(GameData.Instance.gameType == GameType.Rush)
			bestScore = GameData.Instance.topScoreRush.ToString("N0");
		if(GameData.Instance.gameType == GameType.None)
			bestScore = "N/A";
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 + scoreOffsetX - deadWidth, Screen.height/2 + scoreOffsetY + fontSize*1.5f, deadWidth, fontSize*1.5f), bestScore, GUI.skin.label, Color.black, Color.white, fontSize/8);
		
		//main buttons!
		GUI.skin.label.fontSize = (int)(fontSize*1.15f);
		GUI.skin.label.alignment = TextAnchor.UpperCenter;

		// Background image for the button, centred horizontally within the button's width.
		GUI.Label(new Rect(Screen.width/2 - buttonWidth - buttonSpace + (buttonWidth/2 - imageWidth/2), Screen.height/2 + buttonOffset + fontSize - imageHeight/2, imageWidth, buttonHeight), buttonImage);
		// The button shows translucent white text as a hit area; the outlined copy is drawn over
		// it afterwards.
		if(GUI.Button(new Rect(Screen.width/2 - buttonWidth - buttonSpace, Screen.height/2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-PLAY AGAIN-</color>", GUI.skin.label))
		{
			confirmSound.Play();
			// Starts a new round and shows an interstitial ad.
			ResetGame();

		}
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - buttonWidth - buttonSpace, Screen.height/2 + buttonOffset, buttonWidth, buttonHeight), "-PLAY AGAIN-", GUI.skin.label, Color.black, Color.white, fontSize/8, true, false);
		
		GUI.Label(new Rect(Screen.width/2 + buttonSpace + (buttonWidth/2 - imageWidth/2), Screen.height/2 + buttonOffset + fontSize - imageHeight/2, imageWidth, buttonHeight), buttonImage);
		if(GUI.Button(new Rect(Screen.width/2 + buttonSpace, Screen.height/2 + buttonOffset, buttonWidth, buttonHeight), "<color=#ffffffcc>-MAIN MENU-</color>", GUI.skin.label))
		{
			// Loads the menu only after the confirm sound ends.
			StartCoroutine(StartLevel("MainMenu"));
		}
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 + buttonSpace, Screen.height/2 + buttonOffset, buttonWidth, buttonHeight), "-MAIN MENU-", GUI.skin.label, Color.black, Color.white, fontSize/8, true, false);

		// The rankings button appears only for a signed-in user.
		if(Social.localUser.authenticated)
		{
			if(GUI.Button(new Rect(Screen.width/2 - buttonSize/2, Screen.height/2 + buttonOffset + buttonSize/2, buttonSize, buttonSize), string.Empty, "RankingsButton"))
			{
				SocialHandler.ShowLeaderboards();
			}
		}
	}
	
	IEnumerator StartLevel(string level)
	{
		confirmSound.Play();
		// Waits a frame at a time so the scene load does not cut off the sound.
		while (confirmSound.isPlaying)
			yield return null;
		Application.LoadLevel(level);
	}

	void ResetGame(bool showad = true)
	{
		//restart music, just make sure
		if(!MusicHandler.play && GameData.Instance.musicOn)
			MusicHandler.StartMusic();

		//Remove enemies, bombs and clocks
		Enemy[] enemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
		for(int i  = 0; i < enemies.Length; ++i)
		{
			Destroy(enemies[i].gameObject);		
		}

		Bomb[] bombs = FindObjectsOfType(typeof(Bomb)) as Bomb[];
		for(int i = 0; i < bombs.Length; ++i)
		{
			Destroy(bombs[i].gameObject);
		}

		TimeBonus[] clocks = FindObjectsOfType(typeof(TimeBonus)) as TimeBonus[];
		for(int i = 0; i < clocks.Length; ++i)
		{
			Destroy(clocks[i].gameObject);
		}

		if(player1 != null)
			player1.ResetGame();
		
		//enable the nests!
		if(nest != null)
		{
			nest.Enable();
			// Puts the first nest at a fixed spot, with avoidPos mirrored on the other side.
			nest.transform.position = new Vector2(-2.5f, 4f);
            nest.avoidPos = new Vector2(2.5f, 4f);
		}
		if(nest2 != null)
		{
			nest2.Enable();
		}
		
		// Returns to the no-mode state; Update then shows both titles again.
		GameData.Instance.gameType = GameType.None;
		GameData.Instance.friendlyTouched = false;
		GameData.Instance.gameOver = false;
		GameData.Instance.newRecord = false;
		GameData.Instance.enemiesHit = 0;
		GameData.Instance.friendsHit = 0;
		GameData.Instance.nestsGrabbed = 0;
		
		if(GameData.Instance.gameType == GameType.Rush)
			GameData.Instance.enemySpeedFactor = 1.5f;
		else
			GameData.Instance.enemySpeedFactor = 1f;
		
		// Each Rush round starts with 30 seconds.
		GameData.Instance.timeLeft = 30f;
		
		// Resumes game time in case the game was paused.
		Time.timeScale = 1f;

		// The interstitial is requested under the placement name SingleGame.
		if(showad)
			AdHandler.ShowInterstitial("SingleGame");
	}
}
