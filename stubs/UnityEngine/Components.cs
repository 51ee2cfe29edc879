// Stand-in for the Unity engine: the built-in components and assets, kept as plain data except
// where the scripts rely on them running (audio length, the animator's end event, 2D physics).
using System;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Font : Object
	{
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	// Play only records the state. endEvent, when set, is the message that the clip's end sends,
	// endTime seconds of scaled time after the object became active.
	public class Animator : Behaviour
	{
		public string state;
		public string endEvent;
		public float endTime;
		private float elapsed;
		private bool ended;

		public void Play(string stateName)
		{
			state = stateName;
		}

		private void OnEnable()
		{
			elapsed = 0;
			ended = false;
		}

		private void Update()
		{
			elapsed += Time.deltaTime;
			if (endEvent != null && !ended && elapsed >= endTime)
			{
				ended = true;
				gameObject.SendMessage(endEvent);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// A looping source plays until stopped, another for its clip's length (0 without a clip).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		private bool playing;
		private float startedAt;

		public bool isPlaying
		{
			get { return playing && (loop || (clip != null && Time.realtimeSinceStartup - startedAt < clip.length)); }
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		public Bounds bounds
		{
			get { return new Bounds(transform.position + (Vector3)offset, size); }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		// One fixed step of the force.
		public void AddForce(Vector2 force)
		{
			velocity = velocity + force * (0.02f / mass);
		}
	}

	// Orthographic, 100 pixels per world unit, centred on the world origin.
	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 100;
		private static Camera mainCamera;

		public static Camera main
		{
			get { return mainCamera ?? (mainCamera = new Camera()); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return new Vector3(p.x * PixelsPerUnit + Screen.width / 2f, p.y * PixelsPerUnit + Screen.height / 2f, p.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, p.z);
		}
	}
}
