/*
 * Draws IMGUI labels with an outline or a drop shadow by drawing the same text several times at
 * offsets in one colour, then once in place in another. Both methods change style.normal.textColor
 * temporarily and restore it before returning.
 */
using System.Text.RegularExpressions;
using UnityEngine;
 
public static class ShadowAndOutline 
{
	public static void DrawOutline(Rect rect, string text, GUIStyle style, Color outColor, Color inColor, float size, bool button = true, bool removeRegex = false)
	{
		float halfSize = size * 0.5f;
		
		Color backupColor = GUI.color;
		Color backupTextColor = style.normal.textColor;

		if (button)
		{
			// The hover test uses rect before any offset; while the mouse is over it, both colours
			// become fully transparent.
			outColor = (rect.Contains(Event.current.mousePosition)) ? new Color(0,0,0,0) : outColor;
			inColor = (rect.Contains(Event.current.mousePosition)) ? new Color(0,0,0,0) : inColor;
		}

		string textToDraw = text;
		
		if (removeRegex)
		{
	        // Colour rich-text tags are stripped only from the outline copies so they take
	        // outColor; the final label keeps the original text and its tags.
	        textToDraw = Regex.Replace(text, @"<\/?color.*?>", string.Empty);
		}
		
		style.normal.textColor = outColor;
		GUI.color = outColor;

		// With size 2 (half 1) the eight copies land at offsets (-1,0), (-1,-1), (1,-1), (1,1),
		// (0,1), (0,-1), (-1,1) and (1,0), and the following step returns rect to its start.
		rect.x -= halfSize;
		GUI.Label(rect, textToDraw, style);
		rect.y -= halfSize;
		GUI.Label(rect, textToDraw, style);
		rect.x += size;
		GUI.Label(rect, textToDraw, style);
		rect.y += size;
		GUI.Label(rect, textToDraw, style);
		rect.x -= halfSize;
		GUI.Label(rect, textToDraw, style);
		rect.y -= size;
		GUI.Label(rect, textToDraw, style);
		rect.x -= halfSize;
		rect.y += size;
		GUI.Label(rect, textToDraw, style);
		rect.x += size;
		rect.y -= halfSize;
		GUI.Label(rect, textToDraw, style);
		
		rect.x -= halfSize;
		
		style.normal.textColor = inColor;
		// GUI.color is restored before the final draw, so the outColor tint applies only to the
		// outline copies.
		GUI.color = backupColor;

		GUI.Label(rect, text, style);

		style.normal.textColor = backupTextColor;
	}	
	
	public static void DrawShadow(Rect rect, string content, GUIStyle style, Color txtColor, Color shadowColor, Vector2 direction)
	{
		Color backupTextColor = style.normal.textColor;
		
		style.normal.textColor = shadowColor;
		// The shadow is drawn first at the offset position, for example direction (2,2) moves it 2
		// right and 2 down, and the text drawn afterwards at the original position appears on top.
		rect.x += direction.x;
		rect.y += direction.y;
		GUI.Label(rect, content, style);
		
		style.normal.textColor = txtColor;
		rect.x -= direction.x;
		rect.y -= direction.y;
		GUI.Label(rect, content, style);

		style.normal.textColor = backupTextColor;
	}
}
