// Stand-in for the Unity engine: time, screen, input, application, logging, resources and saved
// preferences, as one device would give them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static int frameCount;
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float realtimeSinceStartup;
	}

	public static class Screen
	{
		/// <summary>
		/// Width, height and dpi are fixed values here, unlike Unity, which reports the device's
		/// screen.
		/// </summary>
		public static int width { get { return 1536; } }
		public static int height { get { return 2048; } }
		public static float dpi { get { return 0; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Engine.touches.Clone(); } }
		public static int touchCount { get { return Engine.touches.Length; } }

		public static bool GetKey(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.keysUp.Contains(key);
		}
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static bool isEditor { get { return false; } }

		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's per-platform folder, the path comes from GAME_DATA_DIR, or else
				// an egg-game folder under local application data, and each read creates the
				// folder.
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "egg-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name);
		}

		public static void OpenURL(string url)
		{
			// Only prints the address after "open url: ", where Unity opens it.
			Console.WriteLine("open url: " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Handheld
	{
		// Nothing to clear: the stand-in has no shaders.
		public static void ClearShaderCache()
		{
		}
	}

	// Art is not shipped: every load gives a blank placeholder of the asked type, named by its path.
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = path;
			return placeholder;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	// Kept in a file in Application.persistentDataPath; Save writes it.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		/// <summary>
		/// Line breaks become spaces so that a value stays on one line of the file; Unity stores
		/// strings unchanged.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value.Replace("\n", " ").Replace("\r", " "); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int result;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out result) ? result : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			float result;
			return Values.ContainsKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.ContainsKey(key) ? Values[key] : defaultValue;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
