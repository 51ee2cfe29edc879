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
		if(!GameData.Instance.musicOn)
			return;

		if(!instance.mainMusic.isPlaying)
			instance.mainMusic.Play();
		play = true;
	}

	public static void StopMusic()
	{
		instance.mainMusic.Stop();
		instance.customizeMusic.Stop();
		play = false;
	}

	public static void PlayMainMusic()
	{
		if(!GameData.Instance.musicOn)
			return;

		instance.customizeMusic.Stop();
		if(!instance.mainMusic.isPlaying)
			instance.mainMusic.Play();
		play = true;
	}

	public static void PlayCustomizeMusic()
	{
		if(!GameData.Instance.musicOn)
			return;

		instance.mainMusic.Stop();
		if(!instance.customizeMusic.isPlaying)
			instance.customizeMusic.Play();
		play = true;
	}
}
