using UnityEngine;

/// <summary>
/// Kept across scenes. Music plays only while GameData.Instance.musicOn is true.
/// </summary>
public class MusicHandler : MonoBehaviour
{
	public AudioSource mainMusic;
	public AudioSource customizeMusic;

	public static bool play;

	private static MusicHandler instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		StartMusic();
	}

	public static void StartMusic()
	{
		Play(instance.mainMusic, null);
	}

	public static void StopMusic()
	{
		instance.mainMusic.Stop();
		instance.customizeMusic.Stop();
		play = false;
	}

	public static void PlayMainMusic()
	{
		Play(instance.mainMusic, instance.customizeMusic);
	}

	public static void PlayCustomizeMusic()
	{
		Play(instance.customizeMusic, instance.mainMusic);
	}

	// Stops the other track, if given, and starts this one unless it is already playing.
	private static void Play(AudioSource track, AudioSource other)
	{
		if(!GameData.Instance.musicOn)
			return;

		if(other != null)
			other.Stop();
		if(!track.isPlaying)
			track.Play();
		play = true;
	}
}
