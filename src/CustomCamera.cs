/*
 * Runs the customization screen where the player picks a shell, hair, eyes and mouth for an egg,
 * buys locked parts with spending points, and saves the picks. Start scales every layout size from
 * the screen height, loads the saved picks and fills items with the shell icons; OnGUI then draws
 * the points display, four tabs, navigation buttons, a paged grid of the selected tab's icons and
 * any open dialog. Tapping an unlocked icon only changes the local pick and its sprite, which
 * LateUpdate pushes to the preview renderers; the Confirm button writes the picks to GameData and
 * saves. Purchases, the video offer and ad rewards run as coroutines that set the dialog fields,
 * wait for DrawDialog or DrawDialog2 to clear the shown flag, then act on dialogConfirmed. Paging
 * comes from the arrow buttons or from horizontal swipes read in Update, both animated by the
 * scroll coroutines, which hold inputLocked while they run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CustomCamera : MonoBehaviour {

	/// <summary>
	/// Finger id of the touch that has already fired a swipe, or -1 when none has; Update lets only
	/// one finger swipe until that finger lifts.
	/// </summary>
	private int activeTouch = -1;
	public GUISkin dialogSkin;
	public Texture2D shadow;
	public Texture2D mysteryItem;
	public Texture2D check;
	public Texture2D dialogImg;
	public Texture2D dialog2Img;
	public Texture2D shadeImg;
	public Texture2D goldItem;
	public Texture2D blackItem;
	public GameObject eggSprite;
	public GameObject hairSprite;
	public GameObject eyeSprite;
	public GameObject mouthSprite;
	public AudioSource clickSound;
	public AudioSource confirmSound;
	public AudioSource backSound;
	public AudioSource buySound;
	public GameObject fg;
	public GameObject bg;
	/// <summary>
	/// Start overwrites swipeLength and swipeVariance, so values set in the Inspector for these two
	/// are not used.
	/// </summary>
	public int swipeLength;
	public int swipeVariance;
	public float timeToSwipe;
	private int fontSize;
	private int buttonSize;
	private int spOffset;
	private int backOffsetX;
	private int backOffsetY;
	private int dialogWidth;
	private int dialogHeight;
	private int dialog2Width;
	private int dialog2Height;
	private int hudWidth;
	private int selectedOffset;
	private int unselectedOffset;
	private int tabWidth;
	private int tabHeight;
	private int tabPadding;
	private int tabTextHeight;
	private int arrowOffsetY;
	private int freeSPSize;
	private int boxOffsetX;
	private int boxOffsetY;
	private int boxSpaceX;
	private int boxSpaceY;
	private int boxWidth;
	private int boxHeight;
	/// <summary>
	/// Current tab: 0 shells, 1 hair, 2 eyes, any other value mouth. It starts at 0, matching the
	/// shell icons loaded in Start.
	/// </summary>
	private int selected;
	/// <summary>
	/// Set by the Draw methods on each slot; SwipeForward does nothing while it is true.
	/// </summary>
	private bool listEnd;
	/// <summary>
	/// True while a scroll coroutine runs; icon taps and the arrow buttons are ignored during it.
	/// </summary>
	private bool inputLocked;
	/// <summary>
	/// dialogShown makes OnGUI draw DrawDialog and dialog2Shown draws DrawDialog2; coroutines poll
	/// these flags, and either one disables the rest of the GUI.
	/// </summary>
	private bool dialogShown;
	private bool dialog2Shown;
	/// <summary>
	/// Set only by a dialog's confirm button; the coroutine that opened the dialog clears it first
	/// and reads it after the dialog closes.
	/// </summary>
	private bool dialogConfirmed;
	/// <summary>
	/// Whether the open dialog shows a deny button; message-only dialogs clear it so only confirm
	/// can close them.
	/// </summary>
	private bool dialogBack;
	private string dialogText;
	/// <summary>
	/// Resource paths of the current picks, such as hair/hair3; they stay local until the Confirm
	/// button copies them to GameData.
	/// </summary>
	private string hair;
	private string eyes;
	private string mouth;
	private string shell;
	/// <summary>
	/// Sprites loaded from those paths and pushed to the preview renderers by LateUpdate.
	/// </summary>
	private Sprite hairImg;
	private Sprite eyesImg;
	private Sprite mouthImg;
	private Sprite shellImg;
	/// <summary>
	/// Small icons for the current tab, indexed by item number; the Load methods refill it when the
	/// tab changes, and the Draw methods index it with the same number.
	/// </summary>
	private List<Texture2D> items;
	private Vector2 scrollPosition;
	private Rect scrollRect;
	/// <summary>
	/// Per-finger swipe state indexed by Touch.fingerId, five entries, each created lazily in
	/// Update.
	/// </summary>
	private TouchInfo[] touchInfoArray;
	
	void Start () {
		// Sizes below are authored for a 2048 px tall screen and scaled linearly by height: at
		// 1024 px fontScale is 0.5, so fontSize is 30 and buttonSize 90. backOffsetX and hudWidth
		// use 1536 as the reference instead, so at 1024 px hudWidth is 533.
		float fontScale = (float) Screen.height / 2048;
		float aspectScale = (float) Screen.height / 1536;
		fontSize = (int) (60 * fontScale);
		buttonSize = (int) (180 * fontScale);
		spOffset = (int) (120 * fontScale);
		backOffsetX = (int) (275 * aspectScale);
		backOffsetY = (int) (160 * fontScale);
		selectedOffset = (int) (768 * fontScale);
		unselectedOffset = (int) (968 * fontScale);
		tabWidth = (int) (643 * fontScale);
		tabHeight = (int) (130 * fontScale);
		tabTextHeight = (int) (96 * fontScale);
		tabPadding = (int) (425 * fontScale);
		freeSPSize = (int) (256 * fontScale);
		boxWidth = (int) (326 * fontScale);
		boxHeight = (int) (263 * fontScale);
		boxSpaceX = (int) (35 * fontScale);
		boxSpaceY = (int) (55 * fontScale);
		// Half the width of a three-column row, three boxes plus two gaps; at 2048 px that is (978
		// + 70) / 2 = 524, so a row starting at Screen.width / 2 - 524 is centered.
		boxOffsetX = (boxWidth * 3 + boxSpaceX * 2) / 2;
		boxOffsetY = (int) (920 * fontScale);
		dialogWidth = (int) (961 * fontScale);
		dialogHeight = (int) (195 * fontScale);
		dialog2Width = (int) (1122 * fontScale);
		dialog2Height = (int) (227 * fontScale);
		// Subtracting half a button centers the arrows on the scaled 1400 px line; at 2048 px they
		// start at 1310.
		arrowOffsetY = (int) (1400 * fontScale) - buttonSize / 2;
		hudWidth = (int) (800 * aspectScale);
		swipeLength = 25;
		swipeVariance = 5;
		// Screen.dpi gives 0 when the device does not report it, so the fixed pixel values above
		// are kept in that case. Otherwise both thresholds scale to a reference of 256 dpi; at 512
		// dpi, dpiScale is 0.5, so the swipe length becomes 12 px and the variance 5 px.
		if (Screen.dpi > 0) {
			float dpiScale = 256 / Screen.dpi;
			swipeLength = (int) (25 * dpiScale);
			swipeVariance = (int) (10 * dpiScale);
		}
		hair = GameData.Instance.hair;
		eyes = GameData.Instance.eyes;
		mouth = GameData.Instance.mouth;
		shell = GameData.Instance.shell;
		// Loads the saved picks as sprites so the preview starts with the stored look; a path that
		// names no Sprite gives null through the as cast.
		hairImg = Resources.Load (hair, typeof(Sprite)) as Sprite;
		shellImg = Resources.Load (shell, typeof(Sprite)) as Sprite;
		eyesImg = Resources.Load (eyes, typeof(Sprite)) as Sprite;
		mouthImg = Resources.Load (mouth, typeof(Sprite)) as Sprite;
		Resources.UnloadUnusedAssets ();
		items = new List<Texture2D>();
		// Fills items with shell icons to match the default tab, selected = 0.
		LoadShells ();
		scrollPosition = Vector2.zero;
		// Visible window for the icon grid: three boxes plus two gaps wide and three spaced rows
		// tall, 1048 by 954 at 2048 px. Update also uses it to decide which touches count toward
		// swipes.
		scrollRect = new Rect (Screen.width / 2 - boxOffsetX, boxOffsetY, 
			((boxWidth + boxSpaceX) * 3 - boxSpaceX), ((boxHeight + boxSpaceY) * 3));
		bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
		fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
		MusicHandler.PlayCustomizeMusic ();
		// Five slots, one per fingerId that Update accepts.
		touchInfoArray = new TouchInfo[5];
		// adDone starts true here; ShowVideo waits only while it is false.
		GameData.Instance.adDone = true;
	}
	
	void OnGUI () {
		// Label settings are reset at the start of every call because the Draw methods and dialogs
		// change alignment and size later in the same pass.
		GUI.skin = dialogSkin;
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;

		// While either dialog is open, every control drawn before GUI.enabled is restored below is
		// inert, so tabs, icons and arrows cannot be used behind the dialog.
		if (dialogShown || dialog2Shown) {
			GUI.enabled = false;
		}
		/*SP Button*/
		ShadowAndOutline.DrawOutline(new Rect (Screen.width / 2 - hudWidth / 2, spOffset, 
			hudWidth, buttonSize), GameData.Instance.spendingPoints.ToString ("N0") + " SP", GUI.skin.label, Color.black, Color.green, fontSize / 8, false, false);
		/*Buttons*/
		GUI.skin.label.fontSize = (int) (fontSize * .85f);
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		/*Tab 1*/
		int offset = (selected == 0) ? selectedOffset : unselectedOffset;
		int top = backOffsetY / 2 + tabHeight;
		if (GUI.Button (new Rect (Screen.width / 2 - offset, top, tabWidth, tabHeight), 
			string.Empty, "TabButton")) {
			clickSound.Play();
			// Reloading items before setting selected keeps the icon list in step with the tab
			// drawn later in this same call; tapping the current tab only plays the click.
			if (selected != 0) {
				scrollPosition = Vector2.zero;
				LoadShells ();
				selected = 0;
			}
		}
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - offset + tabPadding, top, tabWidth - tabPadding, 
			tabTextHeight), "Shell", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
		/*Tab 2*/
		offset = (selected == 1) ? selectedOffset : unselectedOffset;
		top += tabHeight;
		if (GUI.Button (new Rect (Screen.width / 2 - offset, top, tabWidth, tabHeight), 
			string.Empty, "TabButton")) {
			clickSound.Play();
			if (selected != 1) {
				scrollPosition = Vector2.zero;
				LoadHair ();
				selected = 1;
			}
		}
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - offset + tabPadding, top, tabWidth - tabPadding, 
			tabTextHeight), "Hair", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
		/*Tab 3*/
		offset = (selected == 2) ? selectedOffset : unselectedOffset;
		top += tabHeight;
		if (GUI.Button (new Rect (Screen.width / 2 - offset, top, tabWidth, tabHeight), 
			string.Empty, "TabButton")) {
			clickSound.Play();
			if (selected != 2) {
				scrollPosition = Vector2.zero;
				LoadEyes ();
				selected = 2;
			}
		}
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - offset + tabPadding, top, tabWidth - tabPadding, 
			tabTextHeight), "Eyes", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
		/*Tab 4*/
		offset = (selected == 3) ? selectedOffset : unselectedOffset;
		top += tabHeight;
		if (GUI.Button (new Rect (Screen.width / 2 - offset, top, tabWidth, tabHeight), 
			string.Empty, "TabButton")) {
			clickSound.Play();
			if (selected != 3) {
				scrollPosition = Vector2.zero;
				LoadMouths ();
				selected = 3;
			}
		}
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - offset + tabPadding, top, tabWidth - tabPadding, 
			tabTextHeight), "Mouth", GUI.skin.label, Color.black, Color.white, fontSize / 8, true, false);
		/*Items*/
		offset = hudWidth / 2;
		top += (int) (tabHeight * .75f);
		//Store
		if (!GameData.Instance.hideIAP) {
			if (GUI.Button (new Rect (Screen.width / 2 - offset, top, buttonSize, buttonSize), 
				string.Empty, "StoreButton")) {
				GameData.Instance.previousScene = "Customize";
				// StartLevel waits for the confirm sound to finish before loading the Store scene.
				StartCoroutine (StartLevel ("Store"));
			}
		}
		//SP
		if (!GameData.Instance.hideIAP) {
			if (GUI.Button (new Rect (Screen.width / 2 + offset - freeSPSize - fontSize, top - fontSize, freeSPSize, freeSPSize), 
				string.Empty, "SPButton")) {
				// Opens the video offer dialog; the reward itself arrives through
				// GameData.adReward and is shown by AdRewarded from the check further down.
				StartCoroutine ("ShowVideo");
			}
		}
		//Go back
		if (GUI.Button (new Rect (Screen.width / 2 + backOffsetX, backOffsetY, 
			buttonSize, buttonSize), string.Empty, "DenyButton")) {
			// Back leaves without copying the local picks, so GameData keeps the previous look;
			// purchases made here were already saved by the Purchase coroutines.
			MusicHandler.PlayMainMusic();
			StartCoroutine(StartLevel("MainMenu", true));
		}
		//Confirm
		if (GUI.Button (new Rect (Screen.width / 2 + backOffsetX, backOffsetY + buttonSize, 
			buttonSize, buttonSize), string.Empty, "ConfirmButton")) {
			// Only this path stores the picks; SaveData persists them before the scene changes
			// once the confirm sound ends.
			GameData.Instance.shell = shell;
			GameData.Instance.mouth = mouth;
			GameData.Instance.eyes = eyes;
			GameData.Instance.hair = hair;
			GameData.Instance.SaveData();
			MusicHandler.PlayMainMusic();
			StartCoroutine(StartLevel("MainMenu"));
		}
		GUI.skin.label.fontSize = fontSize;
		//Box display
		if (selected == 0) {
			DrawShells ();
		} else if (selected == 1) {
			DrawHair ();
		} else if (selected == 2) {
			DrawEyes ();
		} else {
			DrawMouth ();
		}
		//Arrows
		if (GUI.Button (new Rect (Screen.width / 2 - hudWidth / 2 - buttonSize * .55f, arrowOffsetY, buttonSize, buttonSize), 
			string.Empty, "LeftButton")) {
			// An arrow cannot start a second scroll while one is still animating.
			if(!inputLocked) {
				clickSound.Play();
				SwipeBack();
			}
		}
		if (GUI.Button (new Rect (Screen.width / 2 + hudWidth / 2 - buttonSize * .35f, arrowOffsetY, buttonSize, buttonSize), 
			string.Empty, "RightButton")) {
			if(!inputLocked) {
				clickSound.Play();
				SwipeForward();
			}
		}
		
		// Re-enabled before the dialogs so their buttons respond.
		GUI.enabled = true;

		//Finish dialog
		if (GameData.Instance.adReward > 0 && !dialogShown) {
			StartCoroutine("AdRewarded");
		}

		//Dialog
		if (dialogShown) {
			DrawDialog ();
		} else if (dialog2Shown) {
			DrawDialog2 ();
		}
	}

	private void SwipeBack() {
		// Moves back one page of three columns, clamped at 0; at 2048 px a page is (326 + 35) * 3
		// = 1083 px, so from 1083 the target is 0.
		if (scrollPosition.x > 0) {
			float newScrollPosition = scrollPosition.x - (boxWidth + boxSpaceX) * 3;
			if (newScrollPosition < 0) {
				newScrollPosition = 0;
			}
			StartCoroutine (ScrollBackwardToPosition (newScrollPosition));
		}
	}

	private void SwipeForward() {
		// No upper clamp: the forward limit comes only from listEnd, which the Draw methods set.
		if (!listEnd) {
			float newScrollPosition = scrollPosition.x + (boxWidth + boxSpaceX) * 3;
			StartCoroutine (ScrollForwardToPosition (newScrollPosition));
		}
	}

	/// <summary>
	/// Copies the current picks to the preview renderers every frame, so a tap handled in OnGUI
	/// appears without any further call.
	/// </summary>
	void LateUpdate() {
		eggSprite.GetComponent<SpriteRenderer>().sprite = shellImg;
		eyeSprite.GetComponent<SpriteRenderer>().sprite = eyesImg;
		hairSprite.GetComponent<SpriteRenderer>().sprite = hairImg;
		mouthSprite.GetComponent<SpriteRenderer>().sprite = mouthImg;
	}

	private void DrawShells() {
		// Each page is three columns. After each row nextPageLeft keeps where that row ended, and
		// after the page it becomes the left edge of the next page, one page width further right.
		int nextPageLeft = 0;
		int left = Screen.width / 2 - boxOffsetX;
		int newLeft = left;
		int posY = boxOffsetY;
		int index = 0;
		int item = 0;
		bool drawGold = false;
		bool drawBlack = false;
		// The content rect is two pages wide. BeginScrollView returns the scroll position, so the
		// writes made by the scroll coroutines pass through here on every pass.
		scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition, new Rect (newLeft, 
			posY, ((boxWidth + boxSpaceX) * 6 - boxSpaceX / 2), ((boxHeight + boxSpaceY) * 3)), 
			GUIStyle.none, GUIStyle.none);
		// The loops run page by page. Within each page they go row by row (x) and then column by
		// column (y). index counts every slot, while item counts only the regular shells that
		// have been drawn.
		for (int i = 0; i < 2; i++) {
			for (int x = 0; x < 3; x++) {
				for (int y = 0; y < 3; y++) {
					// Slots below maxShells hold regular shells; the first slot past them holds
					// the gold shell if owned and the next the black shell if owned. With
					// maxShells 16 and both owned, slots 16 and 17, the second and third boxes of
					// page two's bottom row, show gold and black.
					if (index < GameData.Instance.maxShells) {
						// Only slots whose on-screen position, content x minus the scroll offset,
						// overlaps scrollRect are drawn and can be clicked.
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							Texture2D img;
							// Locked items show the mystery texture; since items is indexed by
							// item, it must hold an icon for every shell below maxShells.
							if (GameData.Instance.unlockedShell[item]) {
								img = items[item];
							} else {
								img = mysteryItem;
							}
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), img, "IconButton")) {
								// An unlocked shell only changes the local pick; a locked one
								// opens the purchase dialog if spendingPoints covers the tier 3
								// price, else the failure dialog.
								if (!inputLocked) {
									confirmSound.Play();
									if (GameData.Instance.unlockedShell[item]) {
										shell = "shell/egg" + item;
										shellImg = Resources.Load(shell, typeof(Sprite)) as Sprite;
										Resources.UnloadUnusedAssets();
									} else {
										if (GameData.Instance.spendingPoints >= PriceTiers.tier[3]) {
											StartCoroutine(PurchaseShell(item, PriceTiers.tier[3])); 
										} else {
											StartCoroutine("ShowFailure");
										}
									}	
								}
							}					
							// Price label over the lower right of a locked icon, shifted half a
							// font left and a quarter up.
							if (!GameData.Instance.unlockedShell[item]) {
								GUI.skin.label.alignment = TextAnchor.LowerRight;
								ShadowAndOutline.DrawOutline (new Rect (newLeft - fontSize / 2, posY - fontSize / 4, 
									boxWidth, boxHeight), "<size=" + fontSize * .7 + ">" + PriceTiers.tier[3].ToString ("N0") + " SP</size>", GUI.skin.label, Color.black, Color.green, fontSize / 8, false, false);
							}
							// The check texture marks the icon whose path equals the current pick.
							if (shell.Equals ("shell/egg" + item)) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						// newLeft advances only when a slot is filled, so skipped slots leave no
						// gap.
						newLeft += boxWidth + boxSpaceX;
						item++;
					} else if (GameData.Instance.goldShell && !drawGold) {
						drawGold = true;
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), goldItem, "IconButton")) {
								if (!inputLocked) {
									confirmSound.Play();
									shell = "shell/egg_gold";
									shellImg = Resources.Load(shell, typeof(Sprite)) as Sprite;
									Resources.UnloadUnusedAssets();
								}
							}
							if (shell.Equals ("shell/egg_gold")) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						newLeft += boxWidth + boxSpaceX;
					} else if (GameData.Instance.blackShell && !drawBlack) {
						drawBlack = true;
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), blackItem, "IconButton")) {
								if (!inputLocked) {
									confirmSound.Play();
									shell = "shell/egg_black";
									shellImg = Resources.Load(shell, typeof(Sprite)) as Sprite;
									Resources.UnloadUnusedAssets();
								}
							}
							if (shell.Equals ("shell/egg_black")) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						newLeft += boxWidth + boxSpaceX;
					}
					// listEnd is rewritten on every slot, so the value SwipeForward reads is the
					// test made at the last slot of the last page: all items counted and the box
					// at newLeft still overlapping the visible rect.
					index++;
					if (index >= GameData.Instance.maxShells
						&& scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
						listEnd = true;
					} else {
						listEnd = false;
					}
				}
				nextPageLeft = newLeft;
				newLeft = left;
				posY += boxHeight + boxSpaceY;
			}
			newLeft = nextPageLeft;
			left = nextPageLeft;
			posY = boxOffsetY;
		}
		GUI.EndScrollView ();
	}

	/// <summary>
	/// Same layout as DrawShells over four pages, with no special slots and a price that rises with
	/// the item number.
	/// </summary>
	private void DrawHair() {
		int nextPageLeft = 0;
		int left = Screen.width / 2 - boxOffsetX;
		int newLeft = left;
		int posY = boxOffsetY;
		int index = 0;
		int item = 0;
		scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition, new Rect (newLeft, 
			posY, ((boxWidth + boxSpaceX) * 12 - boxSpaceX / 2), ((boxHeight + boxSpaceY) * 3)), 
			GUIStyle.none, GUIStyle.none);
		for (int i = 0; i < 4; i++) {
			for (int x = 0; x < 3; x++) {
				for (int y = 0; y < 3; y++) {
					if (index < GameData.Instance.maxHair) {
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							Texture2D img;
							if (GameData.Instance.unlockedHair[item]) {
								img = items[item];
							} else {
								img = mysteryItem;
							}
							// Hair prices: items 0 to 9 cost tier 0, 10 to 19 tier 1, 20 and up
							// tier 2; item 15, for example, costs PriceTiers.tier[1].
							int cost = PriceTiers.tier[0];
							if (item > 9 && item <= 19) {
								cost = PriceTiers.tier[1];
							} else if (item > 19) {
								cost = PriceTiers.tier[2];
							}
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), img, "IconButton")) {
								if (!inputLocked) {
									confirmSound.Play();
									if (GameData.Instance.unlockedHair[item]) {
										hair = "hair/hair" + item;
										hairImg = Resources.Load(hair, typeof(Sprite)) as Sprite;
										Resources.UnloadUnusedAssets();
									} else {
										if (GameData.Instance.spendingPoints >= cost) {
											StartCoroutine(PurchaseHair(item, cost));
										} else {
											StartCoroutine("ShowFailure");
										}
									}	
								}
							}						
							if (!GameData.Instance.unlockedHair[item]) {
								GUI.skin.label.alignment = TextAnchor.LowerRight;
								ShadowAndOutline.DrawOutline (new Rect (newLeft - fontSize / 2, posY - fontSize / 4, 
									boxWidth, boxHeight), "<size=" + fontSize * .7 + ">" + cost.ToString ("N0") + " SP</size>", GUI.skin.label, Color.black, Color.green, fontSize / 8, false, false);
							}
							if (hair.Equals ("hair/hair" + item)) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						newLeft += boxWidth + boxSpaceX;
						item++;
					}
					index++;
					if (index >= GameData.Instance.maxHair
						&& scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
						listEnd = true;
					} else {
						listEnd = false;
					}
				}
				nextPageLeft = newLeft;
				newLeft = left;
				posY += boxHeight + boxSpaceY;
			}
			newLeft = nextPageLeft;
			left = nextPageLeft;
			posY = boxOffsetY;
		}
		GUI.EndScrollView ();
	}

	/// <summary>
	/// Same layout over three pages for eyes.
	/// </summary>
	private void DrawEyes() {
		int nextPageLeft = 0;
		int left = Screen.width / 2 - boxOffsetX;
		int newLeft = left;
		int posY = boxOffsetY;
		int index = 0;
		int item = 0;
		scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition, new Rect (newLeft, 
			posY, ((boxWidth + boxSpaceX) * 9 - boxSpaceX / 2), ((boxHeight + boxSpaceY) * 3)), 
			GUIStyle.none, GUIStyle.none);
		for (int i = 0; i < 3; i++) {
			for (int x = 0; x < 3; x++) {
				for (int y = 0; y < 3; y++) {
					if (index < GameData.Instance.maxEyes) {
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							Texture2D img;
							if (GameData.Instance.unlockedEyes[item]) {
								img = items[item];
							} else {
								img = mysteryItem;
							}
							// Eye prices: items 0 to 5 cost tier 0, 6 to 11 tier 1, 12 and up tier
							// 2.
							int cost = PriceTiers.tier[0];
							if (item > 5 && item <= 11) {
								cost = PriceTiers.tier[1];
							} else if (item > 11) {
								cost = PriceTiers.tier[2];
							}
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), img, "IconButton")) {
								if (!inputLocked) {
									confirmSound.Play();
									if (GameData.Instance.unlockedEyes[item]) {
										eyes = "eyes/eye" + item;
										eyesImg = Resources.Load(eyes, typeof(Sprite)) as Sprite;
										Resources.UnloadUnusedAssets();
									} else {
										if (GameData.Instance.spendingPoints >= cost) {
											StartCoroutine(PurchaseEyes(item, cost)); 
										} else {
											StartCoroutine("ShowFailure");
										}
									}	
								}
							}							
							if (!GameData.Instance.unlockedEyes[item]) {
								GUI.skin.label.alignment = TextAnchor.LowerRight;
								ShadowAndOutline.DrawOutline (new Rect (newLeft - fontSize / 2, posY - fontSize / 4, 
									boxWidth, boxHeight), "<size=" + fontSize * .7 + ">" + cost.ToString ("N0") + " SP</size>", GUI.skin.label, Color.black, Color.green, fontSize / 8, false, false);
							}
							if (eyes.Equals("eyes/eye" + item)) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						newLeft += boxWidth + boxSpaceX;
						item++;
					}
					index++;
					if (index > GameData.Instance.maxEyes
						&& scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
						listEnd = true;
					} else {
						listEnd = false;
					}
				}
				nextPageLeft = newLeft;
				newLeft = left;
				posY += boxHeight + boxSpaceY;
			}
			newLeft = nextPageLeft;
			left = nextPageLeft;
			posY = boxOffsetY;
		}
		GUI.EndScrollView ();
	}

	/// <summary>
	/// Same layout over four pages for mouths.
	/// </summary>
	private void DrawMouth() {
		int nextPageLeft = 0;
		int left = Screen.width / 2 - boxOffsetX;
		int newLeft = left;
		int posY = boxOffsetY;
		int index = 0;
		int item = 0;
		scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition, new Rect (newLeft, 
			posY, ((boxWidth + boxSpaceX) * 12 - boxSpaceX / 2), ((boxHeight + boxSpaceY) * 3)), 
			GUIStyle.none, GUIStyle.none);
		for (int i = 0; i < 4; i++) {
			for (int x = 0; x < 3; x++) {
				for (int y = 0; y < 3; y++) {
					if (index < GameData.Instance.maxMouths) {
						if (scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
							Texture2D img;
							if (GameData.Instance.unlockedMouth[item]) {
								img = items[item];
							} else {
								img = mysteryItem;
							}
							// Mouth prices: items 0 to 10 cost tier 0, 11 to 18 tier 1, 19 and up
							// tier 2; item 11 is the first at tier 1.
							int cost = PriceTiers.tier[0];
							if (item > 10 && item <= 18) {
								cost = PriceTiers.tier[1];
							} else if (item > 18) {
								cost = PriceTiers.tier[2];
							}
							if (GUI.Button (new Rect (newLeft, posY, boxWidth, 
								boxHeight), img, "IconButton")) {
								if (!inputLocked) {
									confirmSound.Play();
									if (GameData.Instance.unlockedMouth[item]) {
										mouth = "mouth/mouth" + item;
										mouthImg = Resources.Load(mouth, typeof(Sprite)) as Sprite;
										Resources.UnloadUnusedAssets();
									} else {
										if (GameData.Instance.spendingPoints >= cost) {
											StartCoroutine(PurchaseMouth(item, cost)); 
										} else {
											StartCoroutine("ShowFailure");
										}
									}	
								}
							}						
							if (!GameData.Instance.unlockedMouth[item]) {
								GUI.skin.label.alignment = TextAnchor.LowerRight;
								ShadowAndOutline.DrawOutline (new Rect (newLeft - fontSize / 2, posY - fontSize / 4, 
									boxWidth, boxHeight), "<size=" + fontSize * .7 + ">" + cost.ToString ("N0") + " SP</size>", GUI.skin.label, Color.black, Color.green, fontSize / 8, false, false);
							}
							if (mouth.Equals("mouth/mouth" + item)) {
								GUI.DrawTexture (new Rect (newLeft, posY, boxWidth, 
									boxHeight), check);
							}
						}
						newLeft += boxWidth + boxSpaceX;
						item++;
					} 
					index++;
					if (index >= GameData.Instance.maxMouths
						&& scrollRect.Overlaps (new Rect (newLeft - scrollPosition.x, posY, boxWidth, boxHeight))) {
						listEnd = true;
					} else {
						listEnd = false;
					}
				}
				nextPageLeft = newLeft;
				newLeft = left;
				posY += boxHeight + boxSpaceY;
			}
			newLeft = nextPageLeft;
			left = nextPageLeft;
			posY = boxOffsetY;
		}
		GUI.EndScrollView ();
	}

	void Update () {
		if (Input.touchCount > 0 && Input.touchCount < 6) {
			foreach (Touch touch in Input.touches) {
				// Touch y counts up from the bottom while GUI rects count from the top, so y is
				// flipped only for the scrollRect test; touchPosition stays in touch coordinates.
				Vector2 newLocation = new Vector2 (touch.position.x, Screen.height - touch.position.y);
				if (scrollRect.Contains (newLocation)) {
					if (touchInfoArray [touch.fingerId] == null) {
						touchInfoArray [touch.fingerId] = new TouchInfo ();
					}
					// A new touch sets the anchor its movement is measured from.
					if (touch.phase == TouchPhase.Began) {
						touchInfoArray [touch.fingerId].touchPosition = touch.position;
						touchInfoArray [touch.fingerId].timeSwipeStarted = Time.time;
					}			
					// Vertical drift beyond swipeVariance moves the whole anchor, x included, to
					// the current point, so a mostly vertical drag keeps restarting the horizontal
					// measure.
					if (touch.position.y > touchInfoArray [touch.fingerId].touchPosition.y + swipeVariance) {
						touchInfoArray [touch.fingerId].touchPosition = touch.position;
					}
					if (touch.position.y < touchInfoArray [touch.fingerId].touchPosition.y - swipeVariance) {
						touchInfoArray [touch.fingerId].touchPosition = touch.position;
					}			
					// Dragging right past swipeLength pages back and dragging left pages forward;
					// both need this finger's swipe not yet fired and no finger holding the lock.
					// With swipeLength 25, an anchor at x 300 and a touch at x 330 pages back.
					if ((touch.position.x > touchInfoArray [touch.fingerId].touchPosition.x + swipeLength)
						&& !touchInfoArray [touch.fingerId].swipeComplete && activeTouch == -1) {
						LockSwipe (touch);
						SwipeBack ();
					}
					if ((touch.position.x < touchInfoArray [touch.fingerId].touchPosition.x - swipeLength)
						&& !touchInfoArray [touch.fingerId].swipeComplete && activeTouch == -1) {
						LockSwipe (touch);
						SwipeForward ();
					}
					
					// When the locking finger lifts inside scrollRect, its anchor is moved to a
					// current touch position and the lock is released so any finger can swipe
					// again.
					if ((touch.fingerId == activeTouch) && (touch.phase == TouchPhase.Ended)) {
						foreach (Touch fakeTouch in Input.touches) {
							touchInfoArray [touch.fingerId].touchPosition = fakeTouch.position;
						}
						touchInfoArray [touch.fingerId].swipeComplete = false;
						activeTouch = -1;
					}
				}
			}
		}
		// Escape, which Unity also reports for the Android back button, returns to the main menu
		// without storing the picks.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			MusicHandler.PlayMainMusic ();
			StartCoroutine (StartLevel ("MainMenu", true));
		}
	}

	/// <summary>
	/// Records the finger as the one that swiped and marks its swipe fired, so one drag changes the
	/// page once until that finger lifts.
	/// </summary>
	private void LockSwipe(Touch touch) {
		activeTouch = touch.fingerId;
		touchInfoArray [touch.fingerId].swipeComplete = true;
	}

	/// <summary>
	/// Darkens the whole screen with shadeImg, then draws the box and its text; deny appears only
	/// when dialogBack is set. Closing clears dialogShown, which the waiting coroutine checks each
	/// frame.
	/// </summary>
	private void DrawDialog () {
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.DrawTexture (new Rect (0, 0, 
			Screen.width, Screen.height), shadeImg);
		GUI.DrawTexture (new Rect (Screen.width / 2 - dialogWidth / 2, 
			Screen.height / 2 - dialogHeight / 2, dialogWidth, dialogHeight), dialogImg);
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - dialogWidth / 2, 
			Screen.height / 2 - dialogHeight / 2, dialogWidth, dialogHeight), "<size=" + fontSize * 0.75f + ">" + dialogText + "</size>",
			GUI.skin.label, Color.black, new Color (0.5f, 1.0f, 1.0f), fontSize / 8, false, false);
		if (dialogBack && GUI.Button (new Rect (Screen.width / 2 - dialogWidth / 2, 
			Screen.height / 2 - dialogHeight / 2, buttonSize, buttonSize), 
			string.Empty, "DenySmallButton")) {
			backSound.Play ();
			dialogShown = false;
		}
		if (GUI.Button (new Rect (Screen.width / 2 + dialogWidth / 2 - buttonSize, 
			Screen.height / 2 - dialogHeight / 2, buttonSize, buttonSize), 
			string.Empty, "ConfirmSmallButton")) {
			confirmSound.Play ();
			dialogConfirmed = true;
			dialogShown = false;
		}
	}

	/// <summary>
	/// Wider variant for longer messages: the text is inset by one button width on each side so
	/// deny and confirm sit at the left and right edges, centered vertically.
	/// </summary>
	private void DrawDialog2 () {
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.DrawTexture (new Rect (0, 0, 
			Screen.width, Screen.height), shadeImg);
		GUI.DrawTexture (new Rect (Screen.width / 2 - dialog2Width / 2, 
			Screen.height / 2 - dialogHeight / 2, dialog2Width, dialog2Height), dialog2Img);
		ShadowAndOutline.DrawOutline (new Rect (Screen.width / 2 - dialog2Width / 2 + buttonSize, 
			Screen.height / 2 - dialogHeight / 2, dialog2Width - buttonSize * 2, dialog2Height), "<size=" + fontSize * 0.75f + ">" + dialogText + "</size>",
			GUI.skin.label, Color.black, new Color (0.5f, 1.0f, 1.0f), fontSize / 8, false, false);
		if (dialogBack && GUI.Button (new Rect (Screen.width / 2 - dialog2Width / 2, 
			Screen.height / 2 - buttonSize / 2, buttonSize, buttonSize), 
			string.Empty, "DenySmallButton")) {
			backSound.Play ();
			dialog2Shown = false;
		}
		if (GUI.Button (new Rect (Screen.width / 2 + dialog2Width / 2 - buttonSize, 
			Screen.height / 2 - buttonSize / 2, buttonSize, buttonSize), 
			string.Empty, "ConfirmSmallButton")) {
			confirmSound.Play ();
			dialogConfirmed = true;
			dialog2Shown = false;
		}
	}

	/// <summary>
	/// Clears and reloads items with the small shell icons from 0 to maxShells - 1, so items[i] is
	/// the icon for shell i.
	/// </summary>
	private void LoadShells() {
		items.Clear ();
		for (int i = 0; i < GameData.Instance.maxShells; i++) {
			items.Add(Resources.Load("shell_small/eggsmall" + i, typeof(Texture2D)) as Texture2D);
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Same refill for mouth icons, used when the mouth tab is chosen.
	/// </summary>
	private void LoadMouths() {
		items.Clear ();
		for (int i = 0; i < GameData.Instance.maxMouths; i++) {
			items.Add(Resources.Load("mouth_small/mouthsmall" + i, typeof(Texture2D)) as Texture2D);
			Resources.UnloadUnusedAssets();
		}
	}

	private void LoadHair() {
		items.Clear ();
		for (int i = 0; i < GameData.Instance.maxHair; i++) {
			items.Add(Resources.Load("hair_small/hairsmall" + i, typeof(Texture2D)) as Texture2D);
			Resources.UnloadUnusedAssets();
		}
	}

	private void LoadEyes() {
		items.Clear ();
		for (int i = 0; i < GameData.Instance.maxEyes; i++) {
			items.Add(Resources.Load("eyes_small/eyesmall" + i, typeof(Texture2D)) as Texture2D);
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Message-only dialog: with dialogBack false only confirm shows, and the coroutine ends once
	/// it closes.
	/// </summary>
	private IEnumerator ShowFailure() {
		dialogShown = true;
		dialogBack = false;
		dialogConfirmed = false;
		dialogText = "You don't have enough SP!";
		while (dialogShown) {
			yield return null;
		}
	}

	/// <summary>
	/// Relies on the caller having checked spendingPoints against cost. After the dialog closes it
	/// waits for the confirm sound so buySound does not overlap it. Only a confirm unlocks: points
	/// drop by cost, the flag and unlocked count rise, data is saved and the achievement updated.
	/// The shell is not equipped; the player taps it again.
	/// </summary>
	private IEnumerator PurchaseShell(int num, int cost) {
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Unlock this item for " + cost + " SP?";
		while (dialogShown) {
			yield return null;
		}
		while (confirmSound.isPlaying) {
			yield return null;
		}
		if (dialogConfirmed) {
			buySound.Play();
			GameData.Instance.spendingPoints -= cost;
			GameData.Instance.unlockedShell[num] = true;
			GameData.Instance.shellsUnlocked++;
			GameData.Instance.SaveData();
			SocialHandler.UpdateShellAchievement();
		}
	}

	/// <summary>
	/// Same flow as PurchaseShell, applied to the hair flags, count and achievement.
	/// </summary>
	private IEnumerator PurchaseHair(int num, int cost) {
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Unlock this item for " + cost + " SP?";
		while (dialogShown) {
			yield return null;
		}
		while (confirmSound.isPlaying) {
			yield return null;
		}
		if (dialogConfirmed) {
			buySound.Play();
			GameData.Instance.spendingPoints -= cost;
			GameData.Instance.unlockedHair[num] = true;
			GameData.Instance.hairUnlocked++;
			GameData.Instance.SaveData();
			SocialHandler.UpdateHairAchievement();
		}
	}

	/// <summary>
	/// Same flow as PurchaseShell for eyes.
	/// </summary>
	private IEnumerator PurchaseEyes(int num, int cost) {
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Unlock this item for " + cost + " SP?";
		while (dialogShown) {
			yield return null;
		}
		while (confirmSound.isPlaying) {
			yield return null;
		}
		if (dialogConfirmed) {
			buySound.Play();
			GameData.Instance.spendingPoints -= cost;
			GameData.Instance.unlockedEyes[num] = true;
			GameData.Instance.eyesUnlocked++;
			GameData.Instance.SaveData();
			SocialHandler.UpdateEyesAchievement();
		}
	}

	/// <summary>
	/// Same flow as PurchaseShell for mouths.
	/// </summary>
	private IEnumerator PurchaseMouth(int num, int cost) {
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Unlock this item for " + cost + " SP?";
		while (dialogShown) {
			yield return null;
		}
		while (confirmSound.isPlaying) {
			yield return null;
		}
		if (dialogConfirmed) {
			buySound.Play();
			GameData.Instance.spendingPoints -= cost;
			GameData.Instance.unlockedMouth[num] = true;
			GameData.Instance.mouthUnlocked++;
			GameData.Instance.SaveData();
			SocialHandler.UpdateMouthAchievement();
		}
	}

	/// <summary>
	/// Moves at four screen widths per second; at 1536 px wide that is 6144 px/s, so a 1083 px page
	/// takes about 0.18 s. The last step overshoots, so the position is snapped to the target
	/// before inputLocked is released.
	/// </summary>
	private IEnumerator ScrollForwardToPosition(float position) {
		inputLocked = true;
		while (scrollPosition.x < position) {
			scrollPosition += new Vector2(Screen.width * 4 * Time.deltaTime, 0);
			yield return null;
		}
		scrollPosition = new Vector2 (position, scrollPosition.y);
		inputLocked = false;
	}

	/// <summary>
	/// Mirror of the forward scroll; SwipeBack already clamps the target at 0.
	/// </summary>
	private IEnumerator ScrollBackwardToPosition(float position) {
		inputLocked = true;
		while (scrollPosition.x > position) {
			scrollPosition -= new Vector2(Screen.width * 4 * Time.deltaTime, 0);
			yield return null;
		}
		scrollPosition = new Vector2 (position, scrollPosition.y);
		inputLocked = false;
	}

	/// <summary>
	/// Plays the back or confirm sound and waits until it ends before loading the scene, so the
	/// sound is heard in full.
	/// </summary>
	private IEnumerator StartLevel(string level, bool back = false) {
		if (back) {
			backSound.Play();
			while (backSound.isPlaying) {
				yield return null;
			}
		} else {
			confirmSound.Play();
			while (confirmSound.isPlaying) {
				yield return null;
			}
		}
		Application.LoadLevel (level);
	}

	/// <summary>
	/// Asks first, and declining ends the coroutine. A confirm shows the daily limit message when
	/// videoPlays has reached adConfig.MaxVideos, or else calls AdHandler.ShowVideo, waits for
	/// adDone and shows an error dialog if adError is set. No reward is given here; OnGUI sees
	/// adReward and starts AdRewarded.
	/// </summary>
	private IEnumerator ShowVideo() {
		dialog2Shown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Watch the following video to score 20 SP. Thank you for supporting Evil Brown Eggs!";
		while (dialog2Shown) {
			yield return null;
		}
		if (!dialogConfirmed) yield break;
		if (GameData.Instance.videoPlays >= GameData.Instance.adConfig.MaxVideos) {
			dialog2Shown = true;
			dialogBack = false;
			dialogConfirmed = false;
			dialogText = "You have reached your limit for today. Please try again tomorrow.";
			while (dialog2Shown) {
				yield return null;
			}			
		} else {
			AdHandler.ShowVideo();
			// Start set adDone to true, so this loop waits only while something else has set it to
			// false.
			while (!GameData.Instance.adDone) {
				yield return null;
			}
			if (GameData.Instance.adError) {
				dialog2Shown = true;
				dialogBack = false;
				dialogConfirmed = false;
				dialogText = "We are sorry, but a video could not be loaded. Please try again later.";
				while (dialog2Shown) {
					yield return null;
				}
			}
		}		
	}

	/// <summary>
	/// The message is built before adReward is zeroed so it still shows the amount.
	/// </summary>
	private IEnumerator AdRewarded() {
		dialogShown = true;
		dialogBack = false;
		dialogConfirmed = false;
		dialogText = "You have been awarded " + GameData.Instance.adReward + " SP!";
		GameData.Instance.adReward = 0;
		while (dialogShown) {
			yield return null;
		}	
	}
}
