// Stand-in for the Unity engine's immediate-mode GUI: one OnGUI pass a frame that records every
// control with its rect on screen (after GUI.matrix and the scroll offset). A button is clicked in
// the frame a touch that began inside it is released inside it, while GUI.enabled; the first such
// button in draw order takes the click.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

		public static implicit operator GUIStyle(string styleName)
		{
			return GUI.skin.GetStyle(styleName);
		}
	}

	// Styles are made on first use of their name.
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		private Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (styleName == "label")
				return label;
			GUIStyle style;
			// A name not in the skin gets a new style of that name here, where Unity's GetStyle
			// logs a warning and returns GUIStyle.none.
			if (!styles.TryGetValue(styleName, out style))
				styles[styleName] = style = new GUIStyle { name = styleName };
			return style;
		}
	}

	public class Event
	{
		private static Event currentEvent = new Event();
		public Vector2 mousePosition;

		public static Event current { get { return currentEvent; } }
	}

	// What one control drew: kind is "button", "label" or "texture".
	public class GUIControl
	{
		public string kind;
		public string style;
		public string text;
		public string texture;
		public bool enabled;
		public Rect rect;
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.Rotate(angle, pivot);
		}
	}

	public static class GUI
	{
		private static GUISkin builtInSkin = new GUISkin();
		private static GUISkin currentSkin;
		public static bool enabled = true;
		public static Color color = Color.white;

		// GUI.matrix as a 2D affine map: x' = a x + b y + tx, y' = c x + d y + ty.
		private static float a = 1, b, c, d = 1, tx, ty;
		private static Stack<Tuple<Vector2, Rect>> scrolls = new Stack<Tuple<Vector2, Rect>>();

		private static List<GUIControl> drawing = new List<GUIControl>();
		private static Dictionary<int, Vector2> presses = new Dictionary<int, Vector2>();
		private static Vector2? clickDown;
		private static Vector2 clickUp;

		// The controls of the last whole frame.
		public static List<GUIControl> Controls = new List<GUIControl>();

		public static GUISkin skin
		{
			get { return currentSkin ?? builtInSkin; }
			set { currentSkin = value; }
		}

		internal static void BeginFrame()
		{
			drawing = new List<GUIControl>();
			clickDown = null;
			foreach (Touch t in Engine.touches.OrderBy(t => t.fingerId))
			{
				Vector2 p = new Vector2(t.position.x, Screen.height - t.position.y);
				Event.current.mousePosition = p;
				if (t.phase == TouchPhase.Began)
				{
					presses[t.fingerId] = p;
				}
				else if (t.phase == TouchPhase.Ended && presses.ContainsKey(t.fingerId))
				{
					if (clickDown == null)
					{
						clickDown = presses[t.fingerId];
						clickUp = p;
					}
					presses.Remove(t.fingerId);
				}
			}
		}

		internal static void EndFrame()
		{
			Controls = drawing;
		}

		internal static void ResetState()
		{
			currentSkin = null;
			enabled = true;
			color = Color.white;
			a = d = 1;
			b = c = tx = ty = 0;
			scrolls.Clear();
		}

		internal static void Rotate(float angle, Vector2 pivot)
		{
			float r = angle * (float)Math.PI / 180f;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			// new = T(pivot) R T(-pivot) applied after the current matrix.
			float na = cos * a - sin * c, nb = cos * b - sin * d, nc = sin * a + cos * c, nd = sin * b + cos * d;
			float ntx = cos * (tx - pivot.x) - sin * (ty - pivot.y) + pivot.x;
			float nty = sin * (tx - pivot.x) + cos * (ty - pivot.y) + pivot.y;
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
		}

		private static Rect ToScreen(Rect r)
		{
			if (scrolls.Count > 0)
			{
				r.x += scrolls.Peek().Item1.x;
				r.y += scrolls.Peek().Item1.y;
			}
			float[] xs = new float[4], ys = new float[4];
			for (int i = 0; i < 4; i++)
			{
				float px = i % 2 == 0 ? r.x : r.xMax, py = i < 2 ? r.y : r.yMax;
				xs[i] = a * px + b * py + tx;
				ys[i] = c * px + d * py + ty;
			}
			// A rotated control is kept as the axis-aligned box around its four turned corners, so
			// a touch near its corners can hit it here, unlike Unity, which tests the touch
			// against the unturned rect.
			return new Rect(xs.Min(), ys.Min(), xs.Max() - xs.Min(), ys.Max() - ys.Min());
		}

		private static GUIControl Record(string kind, Rect position, string text, Texture image, GUIStyle style)
		{
			GUIControl control = new GUIControl
			{
				kind = kind, style = style == null ? null : style.name, text = text,
				texture = image == null ? null : image.name, enabled = enabled, rect = ToScreen(position)
			};
			drawing.Add(control);
			return control;
		}

		private static bool Click(GUIControl control)
		{
			if (!enabled || clickDown == null || !control.rect.Contains(clickDown.Value) || !control.rect.Contains(clickUp))
				return false;
			if (scrolls.Count > 0 && !scrolls.Peek().Item2.Contains(clickUp))
				return false;
			clickDown = null;
			return true;
		}

		public static void Label(Rect position, string text)
		{
			Record("label", position, text, null, skin.label);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label", position, text, null, style);
		}

		public static void Label(Rect position, Texture image)
		{
			Record("texture", position, null, image, skin.label);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture", position, null, image, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Click(Record("button", position, text, null, style));
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Click(Record("button", position, null, image, style));
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontal, GUIStyle vertical)
		{
			Rect clip = ToScreen(position);
			Vector2 offset = scrolls.Count > 0 ? scrolls.Peek().Item1 : Vector2.zero;
			scrolls.Push(Tuple.Create(offset + position.position - scrollPosition - viewRect.position, clip));
			// The scroll position comes back unchanged, so touches never scroll the view, unlike
			// Unity, which returns the position as the user's drag or scroll bars move it.
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			scrolls.Pop();
		}
	}
}
