/*
 * Runs the Extras menu scene with Unity's immediate-mode GUI. Start turns a set of reference sizes
 * into pixel sizes based on the screen height, and OnGUI then draws either a scrolling column of
 * option boxes or a credits page, chosen by creditsUp. The boxes open the credits, change saved
 * GameData settings, show a rating prompt, or start coroutines that raise a modal dialog. Those
 * coroutines and DrawDialog share dialogShown, dialogConfirmed, dialogBack and dialogText: the
 * coroutine fills them and waits while dialogShown is true, DrawDialog clears it when a button is
 * pressed, and the coroutine then reads dialogConfirmed. Leaving the scene goes through GoBack,
 * which waits for the back sound before loading the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtrasCamera : MonoBehaviour
{

	public GUISkin dialogSkin;
	public AudioSource backSound;
	public AudioSource clickSound;
	public AudioSource buySound;
	public Texture2D upArrow;
	public Texture2D downArrow;
	public Texture2D dialogImg;
	public Texture2D shadeImg;
	public Texture2D creditImg;
	public Texture2D link1Img;
	public Texture2D link2Img;
	public Texture2D link3Img;
	
	public GameObject fg;
	public GameObject bg;
	
	public Font font;

	private static float timeTouchEnded;
	private static float previousFrame;
	private static float scrollVelocity;
	private static float inertiaDuration;
	private static Touch touchDeltaMove;
	private static bool touched;
	private static Vector3 lastPos;
	private static Vector3 delta;

	/// <summary>
	/// Pixel sizes computed once in Start from the screen height; every Draw method reads them, so
	/// a screen resize after Start is not reflected.
	/// </summary>
	private int hudOffsetY;
	private int hudWidth;
	private int arrowWidth;
	private int arrowHeight;
	private int arrowOffset;
	private int headerOffset;
	private int boxWidth;
	private int boxHeight;
	private int boxOffset;
	private int creditHeight;
	private int scrollHeight;
	private int scrollViewHeight;
	
	private int buttonSize;

	private int fontSize;
	private int smallFontSize;

	private int link1Width;
	private int link2Width;
	private int link3Width;
	private int linkHeight;
	
	/// <summary>
	/// Both rects are built from the same origin and width, and their heights are both six box
	/// offsets, so the scroll content is exactly the size of the visible area.
	/// </summary>
	private Rect scrollRect;
	private Rect scrollViewRect;
	private Vector2 scrollPosition;
	/// <summary>
	/// Each box checks this after its GUI.Button call, so a locked box is still drawn and still
	/// takes the click but runs no action.
	/// </summary>
	private bool inputLocked;
	
	private int dialogWidth;
	private int dialogHeight;
	/// <summary>
	/// Modal dialog state shared between the coroutines that open a dialog and DrawDialog, which
	/// closes it.
	/// </summary>
	private bool dialogShown;
	private bool creditsUp;
	private bool dialogConfirmed;
	private bool dialogBack;
	private string dialogText;

	// Use this for initialization
	void Start ()
	{	
		// Both scale factors divide Screen.height, so layout follows screen height only; with a
		// 1024-pixel-tall screen screenScaleY is 0.5 and fontSize becomes 30.
		float screenScaleY = Screen.height/2048f;
		// With a 1024-pixel-tall screen this is about 0.667, giving hudWidth = (int)(800 * 0.667)
		// = 533.
		float screenScaleX = Screen.height/1536f;
		
		fontSize = (int)(60f * screenScaleY);
		smallFontSize = (int)(35f * screenScaleY);
		
		inertiaDuration = 0.75f;
		
		hudWidth = (int)(800f * screenScaleX);
		hudOffsetY = (int)(118f * screenScaleY);
		boxWidth = (int)(1122f * screenScaleY);
		boxHeight = (int)(227f * screenScaleY);
		boxOffset = (int)(270f * screenScaleY);
		creditHeight = (int)(850f * screenScaleY);

		dialogWidth = (int)(961f * screenScaleY);
		dialogHeight = (int)(195f * screenScaleY);
		
		headerOffset = (int)(95f * screenScaleY);
		
		arrowWidth = (int)(51f * screenScaleY);
		arrowHeight = (int)(88f * screenScaleY);
		arrowOffset = (int)(810f * screenScaleY);
		
		buttonSize = (int)(180f * screenScaleY);

		link1Width = (int)(382f * screenScaleY);
		link2Width = (int)(464f * screenScaleY);
		link3Width = (int)(202f * screenScaleY);
		linkHeight = (int)(270f * screenScaleY);
		
		// One boxOffset for each of the six boxes DrawExtras stacks; with boxOffset 135 (1024-tall
		// screen) the column is 810 pixels.
		scrollHeight = boxOffset * 6;
		scrollViewHeight = boxOffset * 6;
		
		// With a 1024-tall screen the top is 512 - 405 + 44/2 = 129.
		scrollViewRect = new Rect(0, Screen.height/2 - arrowOffset + arrowHeight/2, Screen.width, scrollViewHeight);
		scrollRect = new Rect(0, Screen.height/2 - arrowOffset + arrowHeight/2, Screen.width, scrollHeight);
		
		// The same sprites are reassigned in DrawThemeBox after a theme change, so both places
		// must stay in step with ThemeHandler.
		bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
		fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
		
		GameData.Instance.adDone = true;
		
		MusicHandler.PlayCustomizeMusic();
	}

	// Update is called once per frame
	void Update ()
	{
		// Unity reports the Android back button as Escape, so this gives hardware back the same
		// path as the on-screen back button.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			StartCoroutine(GoBack());
		}

	}
	
	/// <summary>
	/// OnGUI can run several times per frame for layout and repaint events, which is why all screen
	/// state lives in fields rather than locals.
	/// </summary>
	void OnGUI()
	{	
		if (!creditsUp)
		{
			DrawExtras();
		}
		else
		{
			DrawCredits();
		}
	}
	
	private void DrawExtras()
	{
		GUI.skin = dialogSkin;
		
		GUI.skin.font = font;
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
				
		ShadowAndOutline.DrawOutline(new Rect(0f, headerOffset, Screen.width, fontSize * 3), "<size=" + fontSize * 1.3f + ">Extras</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);

		// Disables the back button and every box while a dialog or payment is in progress;
		// GUI.enabled is restored before the dialogs are drawn so their own buttons still respond.
		if (dialogShown || PurchaseHandler.processingPayment)
		{
			GUI.enabled = false;
		}
		
		// Placed at the right end of a hudWidth strip centred on the screen, and raised by a
		// quarter of its size above hudOffsetY.
		if (GUI.Button(new Rect(Screen.width/2 + hudWidth/2 - buttonSize, hudOffsetY - buttonSize /4, buttonSize, buttonSize), string.Empty, "IAPBackButton"))
		{
			StartCoroutine(GoBack());
		}
		
		// y starts at scrollRect.y and moves down one boxOffset for each box, so changing the call
		// order reorders the boxes on screen.
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, scrollViewRect, GUIStyle.none, GUIStyle.none);
		float y = scrollRect.y;
		DrawCreditsBox(y);
		
		y = y + boxOffset;
		DrawThemeBox(y, true);
		
		y = y + boxOffset;
		DrawThemeBox(y, false);
		
		y = y + boxOffset;
		DrawMPInstructionBox(y);
		
		y = y + boxOffset;
		DrawRateBox(y);
		
		y = y + boxOffset;
		DrawOasisBox(y);
		
		GUI.EndScrollView();
		
		GUI.enabled = true;
		
		if (dialogShown)
		{
			DrawDialog();
		}
		
		if (PurchaseHandler.processingPayment)
		{
			DrawWaitDialog();
		}
	}
	
	private void DrawCredits()
	{
		GUI.skin = dialogSkin;
		
		GUI.skin.font = font;
		GUI.skin.label.fontSize = smallFontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
				
		ShadowAndOutline.DrawOutline(new Rect(0f, headerOffset, Screen.width, fontSize * 3), "<size=" + fontSize * 1.3f + ">Credits</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		
		// This back button only returns to the Extras list; it does not leave the scene as GoBack
		// does.
		if (GUI.Button(new Rect(Screen.width/2 + hudWidth/2 - buttonSize, hudOffsetY - buttonSize /4, buttonSize, buttonSize), string.Empty, "IAPBackButton"))
		{
			backSound.Play();
			
			creditsUp = false;
		}
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		
		// With a 1024-tall screen arrowOffset is 405, so the first panel starts at y = 512 - 405 =
		// 107.
		int y = Screen.height/2 - arrowOffset;
		
		GUI.DrawTexture(new Rect(Screen.width/2 - boxWidth/2, y, boxWidth, creditHeight), creditImg);
		GUI.Label(new Rect(Screen.width/2 - boxWidth/2 + smallFontSize, y + smallFontSize/2, boxWidth - smallFontSize * 2, creditHeight), "<color=black><size=" + smallFontSize * 1.2f + ">Sam Rowe</size>\nCreator / Writer / Designer / Director / Illustrator / Producer\nwww.braveno.com\nTwitter: @BraveNoArt\n\n   Sam Rowe is a graphic novelist, artist, and creator, best known for his comic books, Feather and Jova's Harvest, as well as for his illustrations in a number of Marvel and DC books such as Uncanny X-Men, Avengers Initiative, JSA Classified, and Legion of Superheroes Animated.\n   Evil Brown Eggs is his second collaboration with programmer Alex Marlow, following their first mobile game, Oasis: Path to Redemption. His other works are available through Kindle or Comixology.</color>");
		
		int x = Screen.width/2 - boxWidth/2 + smallFontSize;

		// The link row sits at the bottom of the first panel, one smallFontSize above its lower edge.
		int linkY = y + creditHeight - linkHeight - smallFontSize;
		// Each link is an empty button drawn in the label style so it has no visible frame, and
		// the link texture is then drawn on top of the same rect; the three rects sit left to
		// right, each x offset by the widths before it.
		if(GUI.Button(new Rect(x, linkY, link1Width, linkHeight), string.Empty, GUI.skin.label))
        {
			clickSound.Play();
			
			Application.OpenURL("http://www.braveno.com");
		}
		GUI.DrawTexture(new Rect(x, linkY, link1Width, linkHeight), link1Img);	
		if(GUI.Button(new Rect(x + link1Width, linkY, link2Width, linkHeight), string.Empty, GUI.skin.label))
        {
			clickSound.Play();
			
			Application.OpenURL("http://www.comixology.com/Sam-Rowe/comics-publisher/609-0?app=1");
		}
		GUI.DrawTexture(new Rect(x + link1Width, linkY, link2Width, linkHeight), link2Img);	
		if(GUI.Button(new Rect(x + link1Width + link2Width, linkY, link3Width, linkHeight), string.Empty, GUI.skin.label))
        {
			clickSound.Play();
			
			Application.OpenURL("http://www.amazon.com/dp/B0068R6JCC");
		}
		GUI.DrawTexture(new Rect(x + link1Width + link2Width, linkY, link3Width, linkHeight), link3Img);	

		
		// The second panel is half of creditHeight and the third a quarter, each separated from
		// the one above by a gap of fontSize.
		y = y + creditHeight + fontSize;
		
		GUI.DrawTexture(new Rect(Screen.width/2 - boxWidth/2, y, boxWidth, creditHeight/2), creditImg);
		GUI.Label(new Rect(Screen.width/2 - boxWidth/2 + smallFontSize, y + smallFontSize/2 , boxWidth - smallFontSize * 2, creditHeight /2), "<color=black><size=" + smallFontSize * 1.2f + ">Alex Marlow</size>\nProgrammer\n\n   Alex Marlow started programming at the age of 13 on an Atari 600XL home computer. With the advent of the smartphone and its indie friendly market, Alex was finally able to turn his hobby into a career.   In late 2009, he released his first mobile app, a drag racing practice tree called Drag Tree. It was well recieved and Alex has been developing software full time ever since.</color>");
		
		y = y + creditHeight/2 + fontSize;

		GUI.DrawTexture(new Rect(Screen.width/2 - boxWidth/2, y, boxWidth, creditHeight/4), creditImg);
		// The third panel is split into two columns, the second starting at the screen centre.
		GUI.Label(new Rect(Screen.width/2 - boxWidth/2 + smallFontSize, y + smallFontSize/2 , boxWidth/2, creditHeight /4), "<color=black><size=" + smallFontSize * 1.2f + ">Music by:</size>\nLNDN Sounds\nIB Audio</color>");
		GUI.Label(new Rect(Screen.width/2 + smallFontSize, y + smallFontSize/2 , boxWidth/2, creditHeight /4), "<color=black><size=" + smallFontSize * 1.2f + ">Special Thanks:</size>\nJo Rowe</color>");
		
		GUI.color = Color.white;		
	}
	
	private void DrawCreditsBox(float y)
	{
		float x = Screen.width /2 - boxWidth/ 2;
		// The box's content y is moved into viewport coordinates by subtracting the scroll offset;
		// a box that does not overlap the visible area is neither drawn nor clickable this pass.
		if (scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			// GUI.Button is evaluated before the inputLocked test, so the button is always drawn
			// even when the action is suppressed.
			if (GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton") && !inputLocked)
			{
				clickSound.Play();
				
				creditsUp = true;
			}
		
			string message = "CREDITS";
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.66f, boxWidth - fontSize, fontSize * 1.5f), message, GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
			
			message = "More works from Sam Rowe and Alex Marlow.";

			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 2, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.75f + ">" + message + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		}
	}
	
	private void DrawRateBox(float y)
	{
		float x = Screen.width /2 - boxWidth/ 2;
		if (scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			if (GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton") && !inputLocked)
			{
				clickSound.Play();
				
				// The prompt is requested from UniRate's shared instance only through its
				// network-checking call.
				UniRate.Instance.PromptIfNetworkAvailable();
			}
			string message = "RATE THIS GAME";
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.66f, boxWidth - fontSize, fontSize * 1.5f), message, GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
			message = "Give Evil Brown Eggs a rating!";

			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 2, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.75f + ">" + message + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		}
	}
	
	private void DrawThemeBox(float y, bool background)
	{
		float x = Screen.width /2 - boxWidth/ 2;
		if (scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			if (GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton") && !inputLocked)
			{
				clickSound.Play();
					
				// When themes are owned, a click cycles the chosen layer; otherwise the click
				// starts the purchase dialog instead.
				if (GameData.Instance.themes)
				{
					if (background)
					{
						// Cycles through 1, 2, 3 and back: for example 3 becomes 4, which is
						// greater than 3, so it is reset to 1.
						GameData.Instance.bgTheme++;
						if (GameData.Instance.bgTheme > 3)
							GameData.Instance.bgTheme = 1;
					}
					else
					{
						GameData.Instance.fgTheme++;
						if (GameData.Instance.fgTheme > 3)
							GameData.Instance.fgTheme = 1;
					}

					// The setting is saved, the theme sprites are reloaded, and both renderers are
					// reassigned so the change shows at once behind the menu.
					GameData.Instance.SaveData();
					ThemeHandler.LoadThemes();
					bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
					fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
				}
				else
				{
					StartCoroutine(PurchaseThemes());
				}



			}
		
			string message = "BACKGROUND THEME";
			int option = GameData.Instance.bgTheme;
			
			if (!background)
			{
				message = "BORDER THEME";
				option = GameData.Instance.fgTheme;
			}
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.66f, boxWidth - fontSize, fontSize * 1.5f), message, GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
			
			message = "-Default-";
			// 2 shows Night, 3 shows Sunset, and any other value, including 1, shows Default.
			if (option == 2)
			{
				message = "-Night-";
			}
			else if (option == 3)
			{
				message = "-Sunset-";
			}
			// When themes are not owned, the Locked label replaces the theme name whatever the
			// stored value is.
			if (!GameData.Instance.themes)
			{
				message = "-Locked-";	
			}
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 2, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.75f + ">" + message + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		}
	}
	
	private void DrawMPInstructionBox(float y)
	{
		float x = Screen.width /2 - boxWidth/ 2;
		if (scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			if (GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton") && !inputLocked)
			{
				clickSound.Play();

				// Flips the flag and saves it straight away, so each click persists.
				GameData.Instance.mpInstructions = !GameData.Instance.mpInstructions;
				GameData.Instance.SaveData();

			}
		
			string message = "MULTIPLAYER INSTRUCTIONS";
			string option = string.Empty;
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.66f, boxWidth - fontSize, fontSize * 1.5f), message, GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);

			if (GameData.Instance.mpInstructions)
			{
				option = "-On-";
			}
			else
			{
				option = "-Off-";
			}
			
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 2, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.75f + ">" + option + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		}
	}
	
	private void DrawOasisBox(float y)
	{
		float x = Screen.width /2 - boxWidth/ 2;
		if (scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			if (GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "OasisButton") && !inputLocked)
			{
				clickSound.Play();
				
				// The dialog opened here offers to visit a web page; the work happens in the
				// ShowFailure coroutine.
				StartCoroutine(ShowFailure());
			}
		
			string message = "Oasis: Path to Redemption";
			
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			
			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.66f, boxWidth - fontSize, fontSize * 1.5f), message, GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
			
			message = "The first game from Sam Rowe and Alex Marlow.";

			ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 2, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.75f + ">" + message + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		}
	}
	
	/// <summary>
	/// Draws a full-screen shade, a centred panel, and text inset by buttonSize on each side so it
	/// clears the two corner buttons.
	/// </summary>
	private void DrawDialog()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shadeImg);
			
		GUI.DrawTexture(new Rect(Screen.width/2 - dialogWidth/2, Screen.height/2 - dialogHeight/2, dialogWidth, dialogHeight), dialogImg);
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - dialogWidth/2 + buttonSize, Screen.height/2 - dialogHeight/2, dialogWidth - buttonSize * 2, dialogHeight), "<size=" + fontSize * 0.7f + ">" + dialogText + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
		
		if (dialogBack)
		{
			// The deny button closes the dialog and leaves dialogConfirmed false, which the
			// waiting coroutine reads as a refusal.
			if (GUI.Button(new Rect(Screen.width/2 - dialogWidth/2, Screen.height/2 - dialogHeight/2, buttonSize, buttonSize), string.Empty, "DenySmallButton"))
			{
				backSound.Play();
					
				dialogShown = false;
			}
		}

		// Sets dialogConfirmed before clearing dialogShown, so the coroutine sees the confirmation
		// on the frame it resumes.
		if (GUI.Button(new Rect(Screen.width/2 + dialogWidth/2 - buttonSize, Screen.height/2 - dialogHeight/2, buttonSize, buttonSize), string.Empty, "ConfirmSmallButton"))
		{
			clickSound.Play();
				
			dialogConfirmed = true;
			dialogShown = false;
		}
	}
	
	/// <summary>
	/// A half-size panel with no buttons; it vanishes only when PurchaseHandler.processingPayment
	/// turns false, since DrawExtras checks that flag each pass.
	/// </summary>
	private void DrawWaitDialog()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shadeImg);
		
		GUI.DrawTexture(new Rect(Screen.width/2 - dialogWidth/4, Screen.height/2 - dialogHeight/4, dialogWidth/2, dialogHeight/2), dialogImg);
		ShadowAndOutline.DrawOutline(new Rect(Screen.width/2 - dialogWidth/4, Screen.height/2 - dialogHeight/4, dialogWidth/2, dialogHeight/2), "<size=" + fontSize * 0.55f + ">Please Wait...</size>", GUI.skin.label, Color.black, new Color(0.5f, 1f, 1f), fontSize / 8, false, false);
	}
	
	/// <summary>
	/// Shows either a price prompt with both buttons or a no-connection notice with only the
	/// confirm button, then waits for the dialog to close.
	/// </summary>
	private IEnumerator PurchaseThemes()
	{
		dialogShown = true;
		dialogConfirmed = false;
		
		// A missing price for the themes product id is treated as no connection, and the dialog
		// then only offers confirm.
		if (PurchaseHandler.prices.ContainsKey("com.braveno.evilbrowneggs.themes"))
		{
			dialogText = "Purchase foreground and background themes for " + PurchaseHandler.prices["com.braveno.evilbrowneggs.themes"] + "?";
			dialogBack = true;
		}
		else
		{
			dialogText = "Internet connection needed!";
			dialogBack = false;
		}
			
		while (dialogShown)
		{
			yield return null;
		}
		
		// The confirm and deny buttons play a sound, so this waits for the click sound to finish
		// before going on.
		while (clickSound.isPlaying)
		{
			yield return null;
		}
		
		// The price lookup is repeated here, so confirming the no-connection notice ends the
		// coroutine without a purchase.
		if (!PurchaseHandler.prices.ContainsKey("com.braveno.evilbrowneggs.themes"))
		{
			yield break;
		}
			
		// On confirmation, plays the buy sound, starts the purchase, and waits while the payment
		// is processing; the wait dialog covers the screen for that time.
		if (dialogConfirmed)
		{
			buySound.Play();
			PurchaseHandler.PurchaseItem("com.braveno.evilbrowneggs.themes");
			while (PurchaseHandler.processingPayment)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Always shows both buttons, and opens the web page only if the player confirms.
	/// </summary>
	private IEnumerator ShowFailure()
	{
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		dialogText = "Oasis: Path to Redemption is not yet available for Android. Go to the official webpage?";
			
		while (dialogShown)
		{
			yield return null;
		}
			
		if (dialogConfirmed)
		{
			Application.OpenURL("http://www.braveno.com/#!oasis/c1el7");
		}
	}
	
	/// <summary>
	/// Loading waits until the back sound has finished, and the main music is started before the
	/// MainMenu scene is loaded.
	/// </summary>
	private IEnumerator GoBack()
	{
		backSound.Play();
		while (backSound.isPlaying)
		{
			yield return null;
		}
		MusicHandler.PlayMainMusic();
		Application.LoadLevel("MainMenu");
	}
}
