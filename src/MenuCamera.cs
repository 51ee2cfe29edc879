/*
 * Runs the main menu scene. Start scales layout sizes to the screen height, applies the theme
 * sprites and consumes one-time flags in GameData.Instance. OnGUI then redraws every control on
 * each GUI pass. Setting buttons (music, sensitivity) change GameData and save it at once, while
 * scene buttons hand a scene name to StartLevel. The HOW TO PLAY button sets instructionsUp, OnGUI
 * draws nothing while it is set, and the next touch in Update clears it.
 */
using UnityEngine;
using System.Collections;

public class MenuCamera : MonoBehaviour {
	public Texture2D buttonImage;
	public Texture2D shadeImg;
	public Font font;
	public GameObject instructions;
	public GameObject title;
	public GameObject playerEgg;
	public GameObject fg;
	public GameObject bg;
	public GUISkin menuSkin;
	public AudioSource clickSound;
	public AudioSource confirmSound;
	public AudioSource backSound;

	private int hudWidth;
	private int imageWidth;
	private int imageHeight;
	private int fontSize;
	private int buttonWidth;
	private int startButtonWidth;
	private int buttonHeight;
	private int buttonSize;

	private bool dragging;
	private bool instructionsUp;
	private bool previewUp;
	
	// Use this for initialization
	void Start () {
		// Sizes are authored for a 2048-pixel-tall reference, and both factors come from
		// Screen.height. A 1024-pixel-tall screen gives screenScaleY 0.5 and screenScaleX about
		// 0.667, so fontSize is 30, buttonSize 90 and buttonWidth 266 after truncation.
		float screenScaleY = Screen.height / 2048.0f;
		float screenScaleX = Screen.height / 1536.0f;
		
		fontSize = (int)(60 * screenScaleY);
		imageWidth = (int)(304 * screenScaleX);
		imageHeight = (int)(40 * screenScaleX);
		hudWidth = (int)(800 * screenScaleX);
		buttonWidth = (int)(400 * screenScaleX);
		startButtonWidth = (int)(270 * screenScaleX);
		buttonHeight = (int)(120 * screenScaleY);
		buttonSize = (int)(180 * screenScaleY);
		
		instructions.SetActive(false);
		
		bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
		fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
		
		// The preview request is consumed here, so it applies to this visit only.
		if (GameData.Instance.showPreview)
		{
			GameData.Instance.showPreview = false;
			previewUp = true;
		}
		else
			previewUp = false;
		
		// No interstitial is shown on the first run. Clearing firstRun and saving makes later menu
		// visits show one.
		GameData.Instance.adDone = true;
		if (!GameData.Instance.firstRun)
			AdHandler.ShowInterstitial("MainMenu");
		else
		{
			GameData.Instance.firstRun = false;
			GameData.Instance.SaveData();
		}
			
		if (GameData.Instance.adsOn)
			AppLovin.ShowAd(-10000, -50000);//hide
	}
	
	void OnGUI () {
		// While instructions are up, no button is drawn or handled; a touch in Update clears the
		// flag.
		if (instructionsUp)
			return;

		GUI.skin.font = font;
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		
		// Screen.width/2 and hudWidth/2 are integer divisions done before the float conversion.
		float posX = Screen.width/2-hudWidth/2;
		float posY = Screen.height/2+buttonHeight*1.5f;
		
		string styleName = "MusicButton";
		if (!GameData.Instance.musicOn)
			styleName = "MusicOffButton";
		
		if (GUI.Button(new Rect(posX,fontSize, buttonSize, buttonSize), " ", menuSkin.GetStyle(styleName)))
		{
			clickSound.Play();
			GameData.Instance.musicOn = !GameData.Instance.musicOn;
			if (GameData.Instance.musicOn)
				MusicHandler.StartMusic();
			else
				MusicHandler.StopMusic();
				
			GameData.Instance.SaveData();
		}
		
		// The sensitivity row is centred on its total width: two font-size gaps, the label area
		// (imageWidth*1.6) and a quarter button. The minus button sits at its left edge.
		float sensitivityWidth = fontSize*2 + imageWidth*1.6f + buttonSize/4;
		float sensitivityStart = Screen.width/2-sensitivityWidth/2;
		
		if (GUI.Button(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "-", GUI.skin.label))
		{
			clickSound.Play();
			// Steps down by 0.1 only while above 0.1, and a step landing below 0.05 snaps to 0.1.
			// For example, 0.14 becomes 0.04 and is reset to 0.1.
			if (GameData.Instance.sensitivity > 0.1f)
			{
				GameData.Instance.sensitivity -= 0.1f;
				if (GameData.Instance.sensitivity < 0.05f)
					GameData.Instance.sensitivity = 0.1f;
				GameData.Instance.SaveData();
			}
		}
		// Each control is handled twice: GUI.Button supplies the clickable area, then DrawOutline
		// runs on the same rect and text so the caption lines up with it.
		ShadowAndOutline.DrawOutline(new Rect(sensitivityStart, fontSize, buttonSize, buttonSize), "-", GUI.skin.label,
			Color.black, Color.white, fontSize/8, true);
		
		sensitivityStart += fontSize + buttonSize/4;
		ShadowAndOutline.DrawOutline(new Rect(sensitivityStart, fontSize, imageWidth*1.5f, buttonSize), 
			"Control Sensitivity:\n" + GameData.Instance.sensitivity.ToString("0.0"), GUI.skin.label,
			Color.black, Color.white, fontSize/8, false);
			
		sensitivityStart += fontSize + imageWidth*1.6f-buttonSize;			
		if (GUI.Button(new Rect(sensitivityStart,fontSize, buttonSize, buttonSize), "+", GUI.skin.label))
		{
			clickSound.Play();
			// Steps up by 0.1 while below 5 and cuts back any overshoot. For example, 4.95 becomes
			// 5.05 and is set to 5.
			if (GameData.Instance.sensitivity < 5)
			{
				GameData.Instance.sensitivity += 0.1f;
				if (GameData.Instance.sensitivity > 5)
					GameData.Instance.sensitivity = 5;
				GameData.Instance.SaveData();
			}
		}
		ShadowAndOutline.DrawOutline(new Rect(sensitivityStart,fontSize, buttonSize, buttonSize), 
			"+", GUI.skin.label, Color.black, Color.white, fontSize/8, true);

	 	// The image is centred horizontally on the button and sits fontSize minus half its own
	 	// height below the button's top.
	 	GUI.Label(new Rect(posX+(buttonWidth/2-imageWidth/2),posY+fontSize-imageHeight/2, imageWidth, buttonHeight), buttonImage);
		if (GUI.Button(new Rect(posX,posY,buttonWidth,buttonHeight), "<color=#ffffffcc>MULTIPLAYER</color>", GUI.skin.label))
		{
			GameData.Instance.gameType = GameType.Multiplayer;
			StartCoroutine(StartLevel("Multiplayer"));
		}
		ShadowAndOutline.DrawOutline(new Rect(posX, posY, buttonWidth, buttonHeight), 
			"MULTIPLAYER", GUI.skin.label, Color.black, Color.white, fontSize/8, true);
		
		// Each following button is placed 1.2 button heights lower.
		posY += (int)(buttonHeight*1.2f);

		GUI.Label(new Rect(posX+(buttonWidth/2-imageWidth/2),posY+fontSize-imageHeight/2, imageWidth, buttonHeight), buttonImage);
		if (GUI.Button(new Rect(posX,posY,buttonWidth,buttonHeight), "<color=#ffffffcc>CUSTOMIZE</color>", GUI.skin.label))
		{
			StartCoroutine(StartLevel("Customize"));
		}
		ShadowAndOutline.DrawOutline(new Rect(posX, posY, buttonWidth, buttonHeight), 
			"CUSTOMIZE", GUI.skin.label, Color.black, Color.white, fontSize/8, true);
		
		posY += (int)(buttonHeight*1.2f);

		GUI.Label(new Rect(posX+(buttonWidth/2-imageWidth/2),posY+fontSize-imageHeight/2, imageWidth, buttonHeight), buttonImage);
		if (GUI.Button(new Rect(posX,posY,buttonWidth,buttonHeight), "<color=#ffffffcc>EXTRAS</color>", GUI.skin.label))
		{
			StartCoroutine(StartLevel("Extras"));
		}
		ShadowAndOutline.DrawOutline(new Rect(posX, posY, buttonWidth, buttonHeight), "EXTRAS", GUI.skin.label, Color.black, Color.white, fontSize/8, true);
		
		posY += (int)(buttonHeight*1.2f);
		
		GUI.Label(new Rect(posX+(buttonWidth/2-imageWidth/2),posY+fontSize-imageHeight/2, imageWidth, buttonHeight), buttonImage);
		if (GUI.Button(new Rect(posX,posY,buttonWidth,buttonHeight), "<color=#ffffffff>HOW TO PLAY</color>", GUI.skin.label))
		{
			confirmSound.Play();
			instructionsUp = true;
			instructions.SetActive(true);
		}
		ShadowAndOutline.DrawOutline(new Rect(posX, posY, buttonWidth, buttonHeight), "HOW TO PLAY", GUI.skin.label, Color.black, Color.white, fontSize/8, true);
		
		posX = Screen.width/2+buttonHeight*1.5f;
		posY = Screen.height/2+buttonHeight*3.8f;
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		if (GUI.Button(new Rect(posX,posY,startButtonWidth,buttonHeight), "<color=#ffffffff>START</color>", GUI.skin.label))
			StartCoroutine(StartLevel("Game"));
		ShadowAndOutline.DrawOutline(new Rect(posX, posY, startButtonWidth, buttonHeight), "START", GUI.skin.label, Color.black, Color.white, fontSize/8, true);
		
		//bottom right corner
		if (!GameData.Instance.hideIAP && GUI.Button(new Rect(Screen.width/2+hudWidth/2-buttonSize*2.5f,Screen.height-buttonSize*2, 
			buttonSize, buttonSize), string.Empty, menuSkin.GetStyle("StoreButton")))
		{
			GameData.Instance.previousScene = "MainMenu";
			StartCoroutine(StartLevel("Store"));
		}
		
		// Short-circuit evaluation means GUI.Button is not called at all when no user is signed
		// in, so the button is neither drawn nor clickable. The store button above works the same
		// way with hideIAP.
		if (Social.localUser.authenticated && GUI.Button(new Rect(Screen.width/2+hudWidth/2-buttonSize*1.5f, 
			Screen.height-buttonSize*2, buttonSize, buttonSize), string.Empty, menuSkin.GetStyle("GoogleButton")))
		{
			SocialHandler.ShowAchievements();
		}
	}
	
	void Update()
	{
		if (playerEgg.transform.position.y > 3.6f)
			title.renderer.sortingOrder = 20;
		else
			title.renderer.sortingOrder = 1;
		
		// Any touch that begins closes the instructions, which lets OnGUI draw the buttons again,
		// and also clears previewUp.
		foreach (Touch aTouch in Input.touches) {
			if (instructionsUp && aTouch.phase == TouchPhase.Began)
			{
				backSound.Play();
				instructionsUp = false;
				instructions.SetActive(false);
			}
			if (previewUp && aTouch.phase == TouchPhase.Began)
			{
				previewUp = false;
			}
			if ( aTouch.phase == TouchPhase.Moved )
				dragging = true;
	
			if ( aTouch.phase == TouchPhase.Ended )
				dragging = false;
		}
	}
	
	/// <summary>
	/// Yields one frame at a time until the confirm sound stops, so it is heard in full before
	/// Application.LoadLevel replaces the scene.
	/// </summary>
	IEnumerator StartLevel(string level)
	{
		confirmSound.Play();
		while (confirmSound.isPlaying)
			yield return null;
		Application.LoadLevel(level);
	}
}
