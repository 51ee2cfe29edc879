/*
 * Assigns up to two fingers to two player slots and tracks whether each finger stays on its own
 * side of a middle band. Update fills touchInfo from Input.touches and, in multiplayer, tints the
 * red and blue bars from finger positions; FadeBars dims both bars at start.
 */
using UnityEngine;
using System.Collections;

public class TouchData
{
	public Touch touch;
	public bool touched;
	public bool inBounds;
	public bool warn;
	public int fingerID;
	
}
	
public class TouchHandler : MonoBehaviour
{
	/// <summary>
	/// Slot 0 takes touches below topTouchY, or any touch in single player; slot 1 takes touches
	/// above bottomTouchY. Touch y counts up from the screen bottom.
	/// </summary>
	public TouchData[] touchInfo;
	
	public bool multiPlayer;
	public int bottomTouchY;
	public int topTouchY;
	public int warningSize;
	public int warningDistance;
	public GameObject redBar;
	public GameObject blueBar;
	public float redAlpha;
	public float blueAlpha;
	
	private void Start ()
	{
		float screenScaleY = Screen.height / 2048.0f; //actual scale
		
		// At 2048 px tall the band runs from 945 to 1096 px; in multiplayer a touch that begins
		// inside it claims neither slot.
		topTouchY = (int)(screenScaleY * 945);
		bottomTouchY = (int)(screenScaleY * 1096);
		warningSize = (int)(screenScaleY * 7);
		warningDistance = 0;
		touchInfo = new TouchData[2];
		touchInfo[0] = new TouchData();
		touchInfo[1] = new TouchData();
		blueAlpha = redAlpha = 1;
		StartCoroutine("FadeBars");
	}
	
	private void Update ()
	{
		if(multiPlayer)
		{
			blueBar.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, blueAlpha);
			redBar.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, redAlpha);
		}
		
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				if(touch.position.y < topTouchY || !multiPlayer)
				{
					if(!touchInfo[0].touched)
					{			
						touchInfo[0].touch = touch;
						touchInfo[0].touched = true;	
						touchInfo[0].fingerID = touch.fingerId;
						touchInfo[0].inBounds = true;
					}
				}
				// Not an else: in single player a touch above bottomTouchY fills both free slots.
				if(touch.position.y > bottomTouchY)
				{
					if(!touchInfo[1].touched)
					{
						touchInfo[1].touch = touch;
						touchInfo[1].touched = true;	
						touchInfo[1].fingerID = touch.fingerId;	
						touchInfo[1].inBounds = true;
					}					
				}
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if(touch.fingerId == touchInfo[0].fingerID)
				{
					touchInfo[0].touched = false;
					touchInfo[0].warn = false;
				}
				if(touch.fingerId == touchInfo[1].fingerID)
				{
					touchInfo[1].touched = false;
					touchInfo[1].warn = false;
				}
			}
			else
			{	
				if(touch.fingerId == touchInfo[0].fingerID)
				{											
					// warningDistance is 0, so warn turns on as soon as the finger crosses
					// topTouchY, the same point where inBounds becomes false.
					if(touch.position.y > topTouchY - warningDistance && multiPlayer && touchInfo[0].touched)
					{
						touchInfo[0].warn = true;
					}
					else
					{
						touchInfo[0].warn = false;
					}
					
					if(touch.position.y > topTouchY && multiPlayer)
					{
						touchInfo[0].touch = touch;	
						touchInfo[0].inBounds = false;
					}
					else
					{
						touchInfo[0].touch = touch;	
						touchInfo[0].inBounds = true;
					}
				}
				
				if(touch.fingerId == touchInfo[1].fingerID)
				{	
					if(touch.position.y < bottomTouchY + warningDistance && multiPlayer && touchInfo[1].touched)
					{
						touchInfo[1].warn = true;
					}
					else
					{
						touchInfo[1].warn = false;
					}
					
					if(touch.position.y < bottomTouchY && multiPlayer)
					{
						touchInfo[1].touch = touch;	
						touchInfo[1].inBounds = false;
					}
					else
					{
						touchInfo[1].touch = touch;	
						touchInfo[1].inBounds = true;
					}
				}
				
				if(touchInfo[0].touched)
				{
					// Alpha is a quarter of the finger's share of its side: 0.25 at topTouchY and
					// 0 at the bottom edge; warn forces full opacity.
					float alpha = touchInfo[0].touch.position.y / topTouchY;
					alpha /= 4;
					if(touchInfo[0].warn)
					{
						alpha = 1;
					}
					
					blueAlpha = alpha;
				}
				
				if(touchInfo[1].touched)
				{
					// Mirrors the blue case from the top edge: 0.25 at bottomTouchY and 0 at the
					// top.
					float alpha = (Screen.height - touchInfo[1].touch.position.y) / (Screen.height - bottomTouchY);
					alpha /= 4;
					if(touchInfo[1].warn)
					{
						alpha = 1;
					}
					
					redAlpha = alpha;
				}
			}
		}
	}
	
	private IEnumerator FadeBars()
	{
		// Starting from 1, both alphas drop 0.1 every 0.1 s while above 0.25, ending near 0.2
		// after about 0.8 s.
		while(redAlpha>0.25f)
		{
			redAlpha -= 0.1f;
			blueAlpha -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
