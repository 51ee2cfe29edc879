/*
 * Runs the in-app purchase store screen with Unity's immediate-mode GUI. OnGUI draws a header,
 * back and restore buttons, and a scrollable list of purchase boxes chosen from what GameData
 * marks as owned. Update turns one-finger drags into a scroll offset and, after release, decays
 * the leftover velocity as inertia; OnGUI passes that offset to a scroll view with no scrollbars.
 * Tapping a box starts a coroutine that shows a confirm dialog, hands the SKU to PurchaseHandler
 * and waits on processingPayment. Coroutines and OnGUI share the dialog fields: a coroutine raises
 * dialogShown and yields until DrawDialog clears it.
 */
using UnityEngine;
using System.Collections;

public class StoreCamera : MonoBehaviour
{
	public GUISkin dialogSkin;
	public AudioSource backSound;
	public AudioSource clickSound;
	public AudioSource buySound;
	public Texture2D upArrow;
	public Texture2D downArrow;
	public Texture2D dialogImg;
	public Texture2D shadeImg;
	public Texture2D goldImg;
	public Texture2D blackImg;
	public Texture2D themeImg;
	public GameObject fg;
	public GameObject bg;
	public Font font;
	
	/// <summary>
	/// Drag and inertia state used by Update; being static, the values outlive this component and
	/// are still set when the store scene loads again.
	/// </summary>
	private static float timeTouchEnded;
	private static float previousFrame;
	private static float scrollVelocity;
    private static float inertiaDuration;
	private static Touch touchDeltaMove;
	private static bool touched;
	private static Vector3 lastPos;
    private static Vector3 delta;

	private int hudOffsetY;
	private int hudWidth;
	private int arrowWidth;
	private int arrowHeight;
	private int arrowOffset;
	private int headerOffset;
	
	private int boxWidth;
	private int boxHeight;
	private int boxOffset;
	private int boxCount;
	private int scrollHeight;
	private int scrollViewHeight;
	private int buttonSize;
	private int fontSize;
	private Rect scrollRect;
	private Rect scrollViewRect;
	private Vector2 scrollPosition;
	/// <summary>
	/// Set once a drag moves and cleared by a new touch inside scrollRect; box buttons ignore
	/// clicks while it is set, so ending a drag over a box does not start a purchase.
	/// </summary>
	private bool inputLocked;
	
	private int dialogWidth;
	private int dialogHeight;
	/// <summary>
	/// Handshake with the coroutines: dialogText is the message, dialogBack adds the deny button,
	/// and dialogConfirmed records whether the confirm button closed the dialog.
	/// </summary>
	private bool dialogShown;
	private bool dialogConfirmed;
	private bool dialogBack;
	private string dialogText;
	
	private void Start ()
	{	
		// Both scales come from screen height, so layout follows height only. At 1536 px tall,
		// screenScaleY is 0.75 and fontSize is 45.
		float screenScaleY = Screen.height / 2048.0f; //actual scale
		// This scale is 1.0 at 1536 px tall, so hudWidth is 800 there.
		float screenScaleX = Screen.height / 1536.0f; //special hud scale
		
		fontSize = (int)(screenScaleY * 60);
		inertiaDuration = 0.75f;
		
		hudWidth = (int)(screenScaleX * 800);
		hudOffsetY = (int)(screenScaleY * 118);
		
		boxWidth = (int)(screenScaleY * 1122);
		boxHeight = (int)(screenScaleY * 227);
		boxOffset = (int)(screenScaleY * 270);

		dialogWidth = (int)(screenScaleY * 961);
		dialogHeight = (int)(screenScaleY * 195);
		
		headerOffset = (int)(screenScaleY * 95);
		arrowWidth = (int)(screenScaleY * 51);
		arrowHeight = (int)(screenScaleY * 88);
		arrowOffset = (int)(screenScaleY * 778);	
		buttonSize = (int)(screenScaleY * 180);
		scrollHeight = (int)(screenScaleY * 1468);
		
		// The viewport starts half an arrow below the up arrow's top edge; at 2048 px tall that is
		// 1024 − 778 + 44 = 290, and it spans 1468 px.
		scrollRect = new Rect(0, (Screen.height / 2) - arrowOffset + (arrowHeight / 2), Screen.width, scrollHeight);
        
        bg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.bg;
        fg.GetComponent<SpriteRenderer>().sprite = ThemeHandler.fg;
		
		MusicHandler.PlayCustomizeMusic();
			
		GameData.Instance.adDone = true;
		
		if(GameData.Instance.adsOn)
			AppLovin.HideAd();		
	}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			StartCoroutine("GoBack");
			return;
		}
		
		// Only a single finger scrolls; with zero or several touches the else branch runs inertia
		// instead.
		if(Input.touchCount==1)
		{
	    	Touch finger = Input.touches[0];
			
			if(finger.phase != TouchPhase.Ended && finger.phase != TouchPhase.Canceled)
			{
				touchDeltaMove = finger;
				
				if(finger.phase == TouchPhase.Began)
				{
					// A drag counts only if it begins inside scrollRect; that start also cancels
					// any inertia and re-enables box clicks.
					if(scrollRect.Contains(finger.position))
					{
						scrollVelocity = 0;
	                    touched = true;
						inputLocked = false;
					}
				}
				
				if(finger.phase == TouchPhase.Moved && touched)
				{
					inputLocked = true;
					timeTouchEnded = Time.realtimeSinceStartup;
	
					// A zero deltaTime would divide by zero, so 1 is used instead.
					float d = finger.deltaTime;
					if (d == 0.0f)
					{
						d = 1.0f;
					}
					// Velocity is in pixels per second, taken from the last touch delta; inertia
					// decays this value after release.
					scrollVelocity = touchDeltaMove.deltaPosition.y / d;
					
					// The step is rescaled by real time since previousFrame over the touch's
					// deltaTime; with a 20 px delta, deltaTime 0.016 and a 0.016 s frame gap it
					// adds 20.
					scrollPosition.y += finger.deltaPosition.y * (Time.realtimeSinceStartup - previousFrame) / d;
					
					// Keeps the offset between 0 and scrollViewHeight − scrollHeight, the scroll
					// range of the content.
					if(scrollPosition.y < 0)
					{
						scrollPosition.y = 0;
					}
					
					if(scrollPosition.y>scrollViewHeight-scrollHeight)
					{
						scrollPosition.y = scrollViewHeight-scrollHeight;
					}
				}
			}	
			else
			{
	            // Lifting the finger ends the drag but keeps scrollVelocity, so on the next frame,
	            // with no touch, inertia starts from it.
	            touched = false;
	        }	
		}
		else
		{
			if(scrollVelocity!=0)
			{
				// t grows with real time since the last move, and each frame multiplies velocity
				// by 1 − t; 0.375 s after release t is 0.5, so that frame halves it.
				float t = (Time.realtimeSinceStartup - timeTouchEnded) / inertiaDuration;
		        scrollVelocity += (0 - scrollVelocity) * t;
		        scrollPosition.y += scrollVelocity * (Time.realtimeSinceStartup - previousFrame);
		        // Updated here so each inertia step uses only the time since the previous step.
		        previousFrame = Time.realtimeSinceStartup;			
				
				// t reaches inertiaDuration (0.75) 0.5625 s after the last move, and inertia then
				// stops.
				if (t >= inertiaDuration)
				{
					scrollVelocity = 0;
				}
				
				if(scrollPosition.y < 0)
				{
					scrollPosition.y = 0;
				}
				
				if(scrollPosition.y>scrollViewHeight-scrollHeight)
				{
					scrollPosition.y = scrollViewHeight-scrollHeight;
				}
			}
			// Returning skips the update below; the Began frame of the next drag sets
			// previousFrame there, so the first Moved step measures its gap from that frame.
			return;
		}
		previousFrame = Time.realtimeSinceStartup;	
	}
	
	private void OnGUI ()
	{
		// Set on each pass because DrawItemBox and the dialogs change the label alignment; this
		// resets it to UpperCenter before the header.
		GUI.skin = dialogSkin;
		GUI.skin.font = font;
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		
		ShadowAndOutline.DrawOutline(new Rect(0, headerOffset, Screen.width, fontSize * 3), "<size=" + fontSize * 1.3f + ">In-App Purchases</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
        ShadowAndOutline.DrawOutline(new Rect(0, headerOffset + fontSize*1.5f, Screen.width, fontSize), "<size=" + fontSize*0.6f + ">WARNING! We're talking real money here!</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
	
        // While a dialog or payment is pending, the back, restore and box buttons are drawn
        // disabled; GUI.enabled is restored before the arrows and dialogs so their own buttons
        // still work.
        if(dialogShown || PurchaseHandler.processingPayment)
		{
			GUI.enabled = false;
		}
		
		// Back and restore sit at the right and left ends of a hudWidth-wide strip centred on
		// screen, raised a quarter button above hudOffsetY.
		if(GUI.Button(new Rect(Screen.width/2 + hudWidth/2 - buttonSize, hudOffsetY - buttonSize/4, buttonSize, buttonSize), string.Empty, "IAPBackButton"))
		{
	 		StartCoroutine("GoBack");
		}		

		if(GUI.Button(new Rect(Screen.width/2 - hudWidth/2, hudOffsetY - buttonSize/4, buttonSize, buttonSize), string.Empty, "RestoreButton"))
		{
			StartCoroutine("RestorePurchases");
		}
		
		// boxCount counts every listed box, drawn or culled, and sets scrollViewHeight after
		// EndScrollView, so each BeginScrollView uses the height from the previous pass.
		boxCount = 0;

		// No scrollbar styles are drawn; Update drives scrollPosition and the returned value is
		// stored back.
		scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition, scrollViewRect, GUIStyle.none, GUIStyle.none);

		
		// Boxes start at scrollRect.y inside the scroll view, and each one adds boxOffset (270 ×
		// screenScaleY) to the next position.
		float next = scrollRect.y;

		if(!GameData.Instance.themes)
		{
			boxCount++;
			DrawIconBox(next, "Night/Sunset Themes", "Additional background themes. Select in the EXTRAS menu.", "com.braveno.evilbrowneggs.themes", themeImg);
			
			next += boxOffset;
		}

		if(!GameData.Instance.goldShell)
		{
			boxCount++;
			DrawIconBox(next, "Gold Shell", "The gold shell will be available in the customize menu.", "com.braveno.evilbrowneggs.goldegg", goldImg);
			
			next += boxOffset;
		}
		
		if(!GameData.Instance.blackShell)
		{
			boxCount++;
			DrawIconBox(next, "Century Egg", "The Century Egg will be available in the customize menu.", "com.braveno.evilbrowneggs.centuryegg", blackImg);
			
			next += boxOffset;
		}
		
		// Remove Ads is listed only while ads are on; the 2000 SP box below is always listed.
		if(GameData.Instance.adsOn)
		{
			boxCount++;
			DrawItemBox(next, "Remove Ads", "Play with no interruptions!", "com.braveno.evilbrowneggs.removeads");
			
			next += boxOffset;
		}	
		
		boxCount++;
		DrawItemBox(next, "2000 SP", "Purchase more egg parts with 2000 SP added to your stash.", "com.braveno.evilbrowneggs.extrasp");
		
		next += boxOffset;

		// numParts counts the hair, eyes and mouth boxes shown, not shells, and the combined
		// unlock appears only when two or more of them are.
		int numParts = 0;
		
		// A part box stays listed while the unlocked count is below max − 1.
		if(GameData.Instance.hairUnlocked<GameData.Instance.maxHair-1)
		{
			boxCount++;
			numParts++;
			DrawItemBox(next, "Unlock All Hair", "Unlocks all egg hair parts in the customize menu.", "com.braveno.evilbrowneggs.hair");
			
			next += boxOffset;
		}
		
		if(GameData.Instance.eyesUnlocked<GameData.Instance.maxEyes-1)
		{
			boxCount++;
			numParts++;
			DrawItemBox(next, "Unlock All Eyes", "Unlocks all egg eye parts in the customize menu.", "com.braveno.evilbrowneggs.eyes");
			
			next += boxOffset;
		}
		
		if(GameData.Instance.mouthUnlocked<GameData.Instance.maxMouths-1)
		{
			boxCount++;
			numParts++;
			DrawItemBox(next, "Unlock All Mouths", "Unlocks all egg mouth parts in the customize menu.", "com.braveno.evilbrowneggs.mouths");
			
			next += boxOffset;
		}
		
		if(GameData.Instance.shellsUnlocked<GameData.Instance.maxShells-1)
		{
			boxCount++;
			DrawItemBox(next, "Unlock All Egg Shells", "Unlocks all egg shell colors in the customize menu. ", "com.braveno.evilbrowneggs.shells");
			
			next += boxOffset;
		}
		
		if(numParts>1)
		{
			boxCount++;
			DrawItemBox(next, "Unlock All Parts", "Unlocks all egg shell hair, eyes, mouth, and shell colors in the customize menu.", "com.braveno.evilbrowneggs.allparts");
		}
		
		GUI.EndScrollView();
		
		// Each box takes boxOffset; with only the SP box listed, the content is 270 × screenScaleY
		// tall.
		scrollViewHeight = boxOffset * boxCount;
		scrollViewRect = new Rect(0, (Screen.height / 2) - arrowOffset + (arrowHeight / 2), Screen.width, scrollViewHeight);
		
		//draw arrows
		GUI.enabled = true;		
		GUI.DrawTexture(new Rect(Screen.width / 2 - arrowWidth / 2, Screen.height / 2 - arrowOffset, arrowWidth, arrowHeight), upArrow);
		GUI.DrawTexture(new Rect(Screen.width / 2 - arrowWidth / 2, Screen.height / 2 + arrowOffset - arrowHeight, arrowWidth, arrowHeight), downArrow);		
	
		if(dialogShown)
		{
			DrawDialog();
		}
		
		
		if(PurchaseHandler.processingPayment)
		{
			DrawWaitDialog();
		}
	}
	
	private void DrawItemBox(float y, string title, string desc, string sku)
	{
		float x = Screen.width / 2 - boxWidth / 2;
		// The box's rectangle, shifted by the scroll offset, must overlap scrollRect; otherwise
		// neither the button nor the labels are drawn this pass.
		if(!scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			return;
		}
		
		string price = string.Empty;
		if(PurchaseHandler.prices.ContainsKey(sku))
		{
			price = PurchaseHandler.prices[sku];
		}
		
        // A missing or empty price becomes "n/a", which PurchaseItem shows as a connection error
        // instead of buying.
        if(string.IsNullOrEmpty(price))
        {
            price = "n/a";
        }
		
		if(GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton"))
		{
			if(!inputLocked)
			{
				clickSound.Play();
				StartCoroutine(PurchaseItem(title, price, sku));
			}
		}
		
		// Title and description are left-aligned; the price is drawn right-aligned on the title's
		// row, and OnGUI resets the alignment on the next pass.
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.25f, boxWidth - fontSize, fontSize * 1.5f), title, GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 1.5f, boxWidth - fontSize, fontSize * 3), "<size=" + fontSize * 0.7f + ">" + desc + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.25f, boxWidth - fontSize, fontSize * 1.5f), price, GUI.skin.label, Color.black, Color.white, fontSize/8, false, false);
	}
	
	private void DrawIconBox(float y, string title, string desc, string sku, Texture2D icon)
	{
		float x = Screen.width / 2 - boxWidth / 2;
		if(!scrollRect.Overlaps(new Rect(x, y - scrollPosition.y, boxWidth, boxHeight)))
		{
			return;
		}
		
		string price = string.Empty;
		if(PurchaseHandler.prices.ContainsKey(sku))
		{
			price = PurchaseHandler.prices[sku];
		}
		
        if(string.IsNullOrEmpty(price))
        {
            price = "n/a";
        }
		
		if(GUI.Button(new Rect(x, y, boxWidth, boxHeight), string.Empty, "IAPButton"))
		{
			if(!inputLocked)
			{
				clickSound.Play();
				StartCoroutine(PurchaseItem(title, price, sku));
			}
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		// Text is limited to the left 66% of the box so it clears the icon.
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.25f, boxWidth * 0.66f - fontSize, fontSize * 1.5f), title, GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 1.5f, boxWidth * 0.66f - fontSize, fontSize * 3), "<size=" + fontSize * 0.7f + ">" + desc + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
		
		// The icon is a boxHeight square starting at 66% of the box width; at 2048 px tall that is
		// 740 to 967 px into a 1122 px box.
		GUI.DrawTexture(new Rect(x + boxWidth * 0.66f, y, boxHeight, boxHeight), icon);
		
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		ShadowAndOutline.DrawOutline(new Rect(x + fontSize * 0.5f, y + fontSize * 0.25f, boxWidth - fontSize, fontSize * 1.5f), price, GUI.skin.label, Color.black, Color.white, fontSize/8, false, false);
	}
	
	private void DrawDialog()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shadeImg);		
		GUI.DrawTexture(new Rect(Screen.width / 2 - dialogWidth / 2, Screen.height / 2 - dialogHeight / 2, dialogWidth, dialogHeight), dialogImg);
		
		// The text is inset by buttonSize on each side to leave room for the deny and confirm
		// buttons at the ends.
		ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - dialogWidth / 2 + buttonSize, (Screen.height / 2 - dialogHeight / 2), dialogWidth - buttonSize * 2, dialogHeight), "<size=" + fontSize * 0.75f + ">" + dialogText + "</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);
		
		// Deny appears only when dialogBack is set, and it closes the dialog without confirming.
		if(dialogBack)
		{
			if(GUI.Button(new Rect(Screen.width / 2 - dialogWidth / 2, Screen.height / 2 - dialogHeight / 2, buttonSize, buttonSize), string.Empty, "DenySmallButton"))
			{
				backSound.Play();
				dialogShown = false;
			}
		}
		
		// Confirm sets dialogConfirmed before clearing dialogShown, so the waiting coroutine can
		// read it.
		if(GUI.Button(new Rect(Screen.width / 2 + dialogWidth / 2 - buttonSize, Screen.height / 2 - dialogHeight / 2, buttonSize, buttonSize), string.Empty, "ConfirmSmallButton"))
		{
			clickSound.Play();
			dialogConfirmed = true;
			dialogShown = false;
		}
	}
	
	private void DrawWaitDialog()
	{
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), shadeImg);		
		GUI.DrawTexture(new Rect(Screen.width / 2 - dialogWidth / 4, Screen.height / 2 - dialogHeight / 4, dialogWidth / 2, dialogHeight / 2), dialogImg);
		
		ShadowAndOutline.DrawOutline(new Rect(Screen.width / 2 - dialogWidth / 4, Screen.height / 2 - dialogHeight / 4, dialogWidth / 2, dialogHeight / 2), "<size=" + fontSize * 0.55f + ">Please Wait...</size>", GUI.skin.label, Color.black, new Color(0.5f, 1, 1), fontSize/8, false, false);		
	}
	
	private IEnumerator PurchaseItem(string title, string price, string sku)
	{
		// With no price, only a confirm button is shown and nothing is bought.
		if(price.Equals("n/a"))
		{	
			dialogShown = true;
			dialogBack = false;
			dialogConfirmed = false;
			dialogText = "Connection Error!";
			
			while(dialogShown)
			{
				yield return null;
			}
		}
		else
		{		
			dialogShown = true;
			dialogBack = true;
			dialogConfirmed = false;
			dialogText = "Purchase " + title + " for " + price + "?";
			
			//wait for confirm
			while(dialogShown)
			{
				yield return null;
			}
			
			// Waits for the click sound to finish so it does not overlap the buy sound.
			while(clickSound.isPlaying)
			{
				yield return null;
			}
			
			if(dialogConfirmed)
			{
				buySound.Play();
				PurchaseHandler.PurchaseItem(sku);
				
				// While processingPayment holds, OnGUI shows the wait dialog and disables the
				// other buttons.
				while(PurchaseHandler.processingPayment)
				{
					yield return null;
				}
			}
		}
	}
	
	private IEnumerator RestorePurchases()
	{
		PurchaseHandler.RestorePurchases();
		
		// The result dialog opens only after processingPayment clears, and its text comes from
		// PurchaseHandler.restored.
		while(PurchaseHandler.processingPayment)
		{
			yield return null;
		}
		
		dialogShown = true;
		dialogBack = true;
		dialogConfirmed = false;
		
		if(PurchaseHandler.restored)
		{
			dialogText = "Purchases restored!";
		}
		else
		{
			dialogText = "Restore failed.";
		}
		
		while(dialogShown)
		{
			yield return null;
		}	
	}
	
	private IEnumerator GoBack ()
	{
		backSound.Play();
		
		// The previous scene loads only after the back sound has finished.
		while(backSound.isPlaying)
		{
			yield return null;
		}	
		
		MusicHandler.PlayMainMusic();	
		
		Application.LoadLevel(GameData.Instance.previousScene);
	}
}
