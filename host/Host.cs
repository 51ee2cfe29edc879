// The start: does what Unity's player does for the game. It builds the first scene, then reads typed
// commands from standard input, one a line, each running frames of the stand-in engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Filled only by PrintScreen, so "press N" is a 1-based index into the buttons of the last
	/// "screen" output. Until "screen" runs the list is empty, and every press reports no button.
	/// </summary>
	private static List<GUIControl> listedButtons = new List<GUIControl>();
	/// <summary>
	/// Minimum count of numeric arguments for each command. Commands missing from this table
	/// ("screen", "objects", "quit") skip the argument check.
	/// </summary>
	private static Dictionary<string, int> Arguments = new Dictionary<string, int> { { "tap", 2 }, { "press", 1 }, { "drag", 4 }, { "key", 1 }, { "wait", 1 } };
	private static Dictionary<string, string> Usage = new Dictionary<string, string>
	{
		{ "tap", "tap X Y" }, { "press", "press N" }, { "drag", "drag X1 Y1 X2 Y2 [FRAMES]" }, { "key", "key Escape" }, { "wait", "wait SECONDS" }
	};

	/// <summary>
	/// The first program argument names the first scene, and "Bootstrap" is the default. Commands
	/// run until input ends or a frame or "quit" sets Engine.QuitRequested, and only then are
	/// PlayerPrefs saved.
	/// </summary>
	public static int Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "Bootstrap");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line);
		PlayerPrefs.Save();
		return 0;
	}

	public static void Start(string firstScene)
	{
		// The scene builders must be registered before Engine can load any scene by name.
		Scenes.Register();
		Engine.LoadFirst(firstScene);
		// Runs one frame before the first command is read.
		Frames(1);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// Every word after the command is parsed as an invariant-culture float, and an unparseable
		// word becomes NaN instead of throwing. For example, "tap 10 abc" gives [10, NaN], which
		// the check below rejects.
		float[] n = words.Skip(1).Select(w => { float f; return float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : float.NaN; }).ToArray();
		int needed;
		// Prints usage when there are too few numbers or one of the required ones is NaN. "key"
		// takes a name, so only its count is checked. Words past the required count are ignored,
		// except drag's optional frame count.
		if (Arguments.TryGetValue(words[0], out needed) && (n.Length < needed || (words[0] != "key" && n.Take(needed).Any(float.IsNaN))))
		{
			Console.WriteLine("usage: " + Usage[words[0]]);
			return;
		}
		switch (words[0])
		{
			case "tap":
				// A tap is a zero-frame drag: Began and Ended at the same point with no Moved
				// frames in between.
				Drag(n[0], n[1], n[0], n[1], 0);
				break;
			case "press":
				// The bounds are checked on the float before the cast, so "press 2.5" passes and
				// truncates to button 2.
				if (n[0] < 1 || n[0] > listedButtons.Count)
				{
					Console.WriteLine("no button " + words[1] + " in the last screen");
					break;
				}
				Rect r = listedButtons[(int)n[0] - 1].rect;
				Drag(r.center.x, r.center.y, r.center.x, r.center.y, 0);
				break;
			case "drag":
				// The default is 10 Moved frames. A fifth number is truncated toward zero, and
				// zero or a negative value behaves like a tap from the first point to the second.
				Drag(n[0], n[1], n[2], n[3], n.Length > 4 ? (int)n[4] : 10);
				break;
			case "key":
				KeyCode key;
				// Matches the word against KeyCode names case-sensitively.
				if (!Enum.TryParse(words[1], out key))
				{
					Console.WriteLine("usage: " + Usage["key"]);
					break;
				}
				// The key is down in one frame and up in the next, and six more frames let its
				// effects play out.
				Engine.Frame(new Touch[0], new[] { key }, new KeyCode[0]);
				Engine.Frame(new Touch[0], new KeyCode[0], new[] { key });
				Frames(6);
				break;
			case "wait":
				// The seconds are converted to whole frames by dividing by Engine.FrameTime and
				// rounding. A wait that rounds to zero or below runs no frames.
				Frames((int)Math.Round(n[0] / Engine.FrameTime));
				break;
			case "screen":
				PrintScreen();
				break;
			case "objects":
				PrintObjects();
				break;
			case "quit":
				Engine.QuitRequested = true;
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	public static void Frames(int count)
	{
		// Stops early if a frame requests quit, so no frames run after a scene asks to close.
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
			Engine.Frame(new Touch[0], new KeyCode[0], new KeyCode[0]);
	}

	// One finger: down at the first point, moved over the given frames, lifted at the last point,
	// then a few frames for what it started (a click's sound is a tenth of a second). Points are
	// screen pixels from the top-left, as OnGUI rects are.
	public static void Drag(float x1, float y1, float x2, float y2, int frames)
	{
		// Input counts y down from the top, while touch positions count up from the bottom. With a
		// screen height of 800, y 100 becomes 700.
		Vector2 from = new Vector2(x1, Screen.height - y1);
		Vector2 to = new Vector2(x2, Screen.height - y2);
		Vector2 last = from;
		Touch(from, Vector2.zero, TouchPhase.Began);
		for (int i = 1; i <= frames; i++)
		{
			// At i == frames the point is exactly the end point, so the Ended touch has a zero
			// delta. With no Moved frames, Ended carries the whole move.
			Vector2 p = Vector2.Lerp(from, to, i / (float)frames);
			Touch(p, p - last, TouchPhase.Moved);
			last = p;
		}
		Touch(to, to - last, TouchPhase.Ended);
		Frames(6);
	}

	private static void Touch(Vector2 position, Vector2 delta, TouchPhase phase)
	{
		// Always finger 0, so only one finger can be simulated.
		Touch touch = new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Engine.FrameTime, phase = phase };
		Engine.Frame(new[] { touch }, new KeyCode[0], new KeyCode[0]);
	}

	private static string Plain(string text)
	{
		// Strips rich-text tags and joins lines. "<b>Play</b>\nNow" gives "Play / Now", and null
		// gives "".
		return text == null ? string.Empty : Regex.Replace(text, "<[^>]*>", string.Empty).Replace("\n", " / ").Trim();
	}

	private static string Show(Rect r)
	{
		// Whole-pixel x, y, width and height.
		return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}, {3:0})", r.x, r.y, r.width, r.height);
	}

	private static void PrintScreen()
	{
		List<GUIControl> controls = GUI.Controls;
		// Renumbers the buttons that "press" refers to.
		listedButtons = controls.Where(c => c.kind == "button").ToList();
		Console.WriteLine("buttons:");
		for (int i = 0; i < listedButtons.Count; i++)
		{
			GUIControl b = listedButtons[i];
			// The label is the cleaned text, or else the texture name in brackets, or else
			// nothing.
			string label = Plain(b.text) != string.Empty ? " \"" + Plain(b.text) + "\"" : (b.texture != null ? " [" + b.texture + "]" : string.Empty);
			Console.WriteLine("  " + (i + 1) + ". " + b.style + label + " " + Show(b.rect) + (b.enabled ? string.Empty : " disabled"));
		}
		Console.WriteLine("texts:");
		// Label texts are listed once each, and empty ones are skipped.
		foreach (string text in controls.Where(c => c.kind == "label").Select(c => Plain(c.text)).Where(t => t != string.Empty).Distinct())
			Console.WriteLine("  " + text);
		Console.WriteLine("textures:");
		foreach (string texture in controls.Where(c => c.kind == "texture" && c.texture != null).Select(c => c.texture).Distinct())
			Console.WriteLine("  " + texture);
		// GUIText components are not GUI controls, so they are read from the scene objects.
		foreach (GUIText text in Engine.SceneObjects.Select(o => o.GetComponent<GUIText>()).Where(t => t != null))
			Console.WriteLine("guitext: " + Plain(text.text));
	}

	private static void PrintObjects()
	{
		foreach (GameObject go in Engine.SceneObjects)
		{
			Collider2D col = go.GetComponent<Collider2D>();
			// Lists only objects with an enabled Collider2D.
			if (col == null || !col.enabled)
				continue;
			Vector3 p = go.transform.position;
			Vector3 s = Camera.main.WorldToScreenPoint(p);
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			string sprite = sr != null && sr.sprite != null ? " sprite " + sr.sprite.name : string.Empty;
			// The screen y is flipped back to top-left, so the printed screen point can be passed
			// straight to "tap".
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.00}, {2:0.00}) screen ({3:0}, {4:0}){5}", go.name, p.x, p.y, s.x, Screen.height - s.y, sprite));
		}
	}
}
