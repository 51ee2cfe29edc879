/*
 * Keeps one shared GameData object holding saved settings, unlocks, scores and achievements, plus
 * state for the current run. The constructor reads each saved field from PlayerPrefs with a
 * default. SaveData writes them all back under the same keys and flushes them. UpdateScore and
 * UpdateGamesPlayed change a value and save at once. Unlock arrays are stored as one character per
 * item, and multiplayer round counts are stored per GameMode and copied into mpGame at startup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved progress and settings, loaded from PlayerPrefs on first use, plus the state of the
/// current run.
/// </summary>
public class GameData
{
	private static GameData _Instance;
	/// <summary>
	/// The first read builds the instance, which reads every saved key. Later reads return that
	/// same object.
	/// </summary>
	public static GameData Instance
	{
		get
		{
			if(_Instance == null)
				_Instance = new GameData();
			return _Instance;
		}
	}

	// Art counts
	public int maxShells = 10;
	/// <summary>
	/// Field initializers run before the constructor body, so LoadUnlocks sees these counts.
	/// Changing them later does not resize the arrays already loaded.
	/// </summary>
	public int maxHair = 24;
	public int maxEyes = 15;
	public int maxMouths = 22;

	// Saved
	public string shell;
	public string hair;
	public string eyes;
	public string mouth;
	public int spendingPoints;
	public bool[] unlockedShell;
	public bool[] unlockedHair;
	public bool[] unlockedEyes;
	public bool[] unlockedMouth;
	/// <summary>
	/// These counts are stored separately from the arrays and are not derived from them.
	/// </summary>
	public int shellsUnlocked;
	public int hairUnlocked;
	public int eyesUnlocked;
	public int mouthUnlocked;
	public bool goldShell;
	public bool blackShell;
	public bool themes;
	public bool adsOn;
	public int bgTheme;
	public int fgTheme;
	public bool musicOn;
	/// <summary>
	/// All three sensitivities default to 1.
	/// </summary>
	public float sensitivity;
	public float sensitivity1;
	public float sensitivity2;
	public int topScore;
	public int topScoreRush;
	public int scoreSaved;
	public int scoreSavedRush;
	public int multiplayerPlays;
	public int gamesPlayed;
	public bool poachAchieve;
	public bool superPoachAchieve;
	public bool rottenAchieve;
	public bool evilGoodAchieve;
	public bool threeBombAchieve;
	public bool fiveBombAchieve;
	public bool cookAchieve;
	public bool chefAchieve;
	public bool masterChefAchieve;
	public bool addictedAchieve;
	public bool flappyAchieve;
	public bool firstRun;
	public bool mpInstructions;
	/// <summary>
	/// Keyed by GameMode. Normal, SuddenDeath and TeamEggGrab equal TopScore, so they share its
	/// entry.
	/// </summary>
	public Dictionary<GameMode, int> modeSettings;
	public int videoPlays;

	// Per run
	public bool hideIAP;
	/// <summary>
	/// From here on, fields are not loaded or saved, so each start begins with the defaults.
	/// </summary>
	public string previousScene;
	public bool adDone;
	public bool adError;
	public int adReward;
	public bool gameOver;
	public bool paused;
	public float timeLeft;
	public GameType gameType;
	public int nestsGrabbed;
	public int enemiesHit;
	public int friendsHit;
	public float enemySpeedFactor = 1f;
	public bool newRecord;
	public bool friendlyTouched;
	public bool showPreview;
	/// <summary>
	/// Created by its initializer before the constructor runs, so the constructor can set its round
	/// counts.
	/// </summary>
	public MpGame mpGame = new MpGame();
	public AdConfig adConfig = new AdConfig();

	private GameData()
	{
		// Each key falls back to its default when absent, such as "shell/egg0" for a first run.
		shell = PlayerPrefs.GetString("shell", "shell/egg0");
		hair = PlayerPrefs.GetString("hair", "hair/hair0");
		eyes = PlayerPrefs.GetString("eyes", "eyes/eye0");
		mouth = PlayerPrefs.GetString("mouth", "mouth/mouth0");
		spendingPoints = PlayerPrefs.GetInt("spendingPoints", 0);

		unlockedShell = LoadUnlocks("unlockedShell", maxShells);
		unlockedHair = LoadUnlocks("unlockedHair", maxHair);
		unlockedEyes = LoadUnlocks("unlockedEyes", maxEyes);
		unlockedMouth = LoadUnlocks("unlockedMouth", maxMouths);
		shellsUnlocked = PlayerPrefs.GetInt("shellsUnlocked", 0);
		hairUnlocked = PlayerPrefs.GetInt("hairUnlocked", 0);
		eyesUnlocked = PlayerPrefs.GetInt("eyesUnlocked", 0);
		mouthUnlocked = PlayerPrefs.GetInt("mouthUnlocked", 0);
		// Booleans are stored as ints, and any stored value other than 1 reads as false.
		goldShell = PlayerPrefs.GetInt("goldShell", 0) == 1;
		blackShell = PlayerPrefs.GetInt("blackShell", 0) == 1;
		themes = PlayerPrefs.GetInt("themes", 0) == 1;
		// adsOn, musicOn, firstRun and mpInstructions default to true, and the other flags default
		// to false.
		adsOn = PlayerPrefs.GetInt("adsOn", 1) == 1;
		bgTheme = PlayerPrefs.GetInt("bgTheme", 1);
		fgTheme = PlayerPrefs.GetInt("fgTheme", 1);
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
		sensitivity = PlayerPrefs.GetFloat("sensitivity", 1f);
		sensitivity1 = PlayerPrefs.GetFloat("sensitivity1", 1f);
		sensitivity2 = PlayerPrefs.GetFloat("sensitivity2", 1f);
		topScore = PlayerPrefs.GetInt("topScore", 0);
		topScoreRush = PlayerPrefs.GetInt("topScoreRush", 0);
		scoreSaved = PlayerPrefs.GetInt("scoreSaved", 0);
		scoreSavedRush = PlayerPrefs.GetInt("scoreSavedRush", 0);
		multiplayerPlays = PlayerPrefs.GetInt("multiplayerPlays", 0);
		gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", 0);
		poachAchieve = PlayerPrefs.GetInt("poachAchieve", 0) == 1;
		superPoachAchieve = PlayerPrefs.GetInt("superPoachAchieve", 0) == 1;
		rottenAchieve = PlayerPrefs.GetInt("rottenAchieve", 0) == 1;
		evilGoodAchieve = PlayerPrefs.GetInt("evilGoodAchieve", 0) == 1;
		threeBombAchieve = PlayerPrefs.GetInt("threeBombAchieve", 0) == 1;
		fiveBombAchieve = PlayerPrefs.GetInt("fiveBombAchieve", 0) == 1;
		cookAchieve = PlayerPrefs.GetInt("cookAchieve", 0) == 1;
		chefAchieve = PlayerPrefs.GetInt("chefAchieve", 0) == 1;
		masterChefAchieve = PlayerPrefs.GetInt("masterChefAchieve", 0) == 1;
		addictedAchieve = PlayerPrefs.GetInt("addictedAchieve", 0) == 1;
		flappyAchieve = PlayerPrefs.GetInt("flappyAchieve", 0) == 1;
		firstRun = PlayerPrefs.GetInt("firstRun", 1) == 1;
		mpInstructions = PlayerPrefs.GetInt("mpInstructions", 1) == 1;

		// These are all the modes of the rules panel.
		modeSettings = new Dictionary<GameMode, int>();
		// The key is "modeSettings" plus the enum's int. TopScore is "modeSettings0" and
		// LastEggStanding is "modeSettings2", each defaulting to 5.
		modeSettings[GameMode.TopScore] = PlayerPrefs.GetInt("modeSettings" + (int)GameMode.TopScore, 5);
		modeSettings[GameMode.LastEggStanding] = PlayerPrefs.GetInt("modeSettings" + (int)GameMode.LastEggStanding, 5);
		modeSettings[GameMode.EggBomber] = PlayerPrefs.GetInt("modeSettings" + (int)GameMode.EggBomber, 5);
		modeSettings[GameMode.FriendlyEggGrab] = PlayerPrefs.GetInt("modeSettings" + (int)GameMode.FriendlyEggGrab, 5);
		// The match starts in a score mode, so all its saved rounds are played.
		mpGame.roundsTotal = modeSettings[mpGame.gameMode];
		// roundsToWin starts equal to roundsTotal.
		mpGame.roundsToWin = mpGame.roundsTotal;

		// The video limit is per day.
		if(PlayerPrefs.GetString("videoDay", "") == System.DateTime.Now.ToString("yyyy-MM-dd"))
			videoPlays = PlayerPrefs.GetInt("videoPlays", 0);
		else
			videoPlays = 0;
	}

	/// <summary>
	/// Writes every loaded field under the key it was read from, then stamps today as videoDay and
	/// flushes PlayerPrefs.
	/// </summary>
	public void SaveData()
	{
		PlayerPrefs.SetString("shell", shell);
		PlayerPrefs.SetString("hair", hair);
		PlayerPrefs.SetString("eyes", eyes);
		PlayerPrefs.SetString("mouth", mouth);
		PlayerPrefs.SetInt("spendingPoints", spendingPoints);

		SaveUnlocks("unlockedShell", unlockedShell);
		SaveUnlocks("unlockedHair", unlockedHair);
		SaveUnlocks("unlockedEyes", unlockedEyes);
		SaveUnlocks("unlockedMouth", unlockedMouth);

		PlayerPrefs.SetInt("shellsUnlocked", shellsUnlocked);
		PlayerPrefs.SetInt("hairUnlocked", hairUnlocked);
		PlayerPrefs.SetInt("eyesUnlocked", eyesUnlocked);
		PlayerPrefs.SetInt("mouthUnlocked", mouthUnlocked);
		PlayerPrefs.SetInt("goldShell", goldShell ? 1 : 0);
		PlayerPrefs.SetInt("blackShell", blackShell ? 1 : 0);
		PlayerPrefs.SetInt("themes", themes ? 1 : 0);
		PlayerPrefs.SetInt("adsOn", adsOn ? 1 : 0);
		PlayerPrefs.SetInt("bgTheme", bgTheme);
		PlayerPrefs.SetInt("fgTheme", fgTheme);
		PlayerPrefs.SetInt("musicOn", musicOn ? 1 : 0);
		PlayerPrefs.SetFloat("sensitivity", sensitivity);
		PlayerPrefs.SetFloat("sensitivity1", sensitivity1);
		PlayerPrefs.SetFloat("sensitivity2", sensitivity2);
		PlayerPrefs.SetInt("topScore", topScore);
		PlayerPrefs.SetInt("topScoreRush", topScoreRush);
		PlayerPrefs.SetInt("scoreSaved", scoreSaved);
		PlayerPrefs.SetInt("scoreSavedRush", scoreSavedRush);
		PlayerPrefs.SetInt("multiplayerPlays", multiplayerPlays);
		PlayerPrefs.SetInt("gamesPlayed", gamesPlayed);
		PlayerPrefs.SetInt("poachAchieve", poachAchieve ? 1 : 0);
		PlayerPrefs.SetInt("superPoachAchieve", superPoachAchieve ? 1 : 0);
		PlayerPrefs.SetInt("rottenAchieve", rottenAchieve ? 1 : 0);
		PlayerPrefs.SetInt("evilGoodAchieve", evilGoodAchieve ? 1 : 0);
		PlayerPrefs.SetInt("threeBombAchieve", threeBombAchieve ? 1 : 0);
		PlayerPrefs.SetInt("fiveBombAchieve", fiveBombAchieve ? 1 : 0);
		PlayerPrefs.SetInt("cookAchieve", cookAchieve ? 1 : 0);
		PlayerPrefs.SetInt("chefAchieve", chefAchieve ? 1 : 0);
		PlayerPrefs.SetInt("masterChefAchieve", masterChefAchieve ? 1 : 0);
		PlayerPrefs.SetInt("addictedAchieve", addictedAchieve ? 1 : 0);
		PlayerPrefs.SetInt("flappyAchieve", flappyAchieve ? 1 : 0);
		PlayerPrefs.SetInt("firstRun", firstRun ? 1 : 0);
		PlayerPrefs.SetInt("mpInstructions", mpInstructions ? 1 : 0);

		// Writes every entry in the dictionary under its "modeSettings" + int key.
		foreach(KeyValuePair<GameMode, int> setting in modeSettings)
			PlayerPrefs.SetInt("modeSettings" + (int)setting.Key, setting.Value);

		PlayerPrefs.SetInt("videoPlays", videoPlays);
		PlayerPrefs.SetString("videoDay", System.DateTime.Now.ToString("yyyy-MM-dd"));

		PlayerPrefs.Save();
	}

	public void UpdateScore(int score)
	{
		// Runs of any other type change and save nothing.
		if(gameType != GameType.Classic && gameType != GameType.Rush)
			return;

		// Points add up in both modes and are capped: 9990 + 25 gives 9999.
		spendingPoints += score;
		if(spendingPoints > 9999)
			spendingPoints = 9999;

		// Only a strictly higher score counts as a record. A tie leaves newRecord as it was, and
		// this method never clears newRecord.
		if(gameType == GameType.Classic && score > topScore)
		{
			topScore = score;
			newRecord = true;
			SocialHandler.UpdateScore(score, LeaderBoards.Classic);
		}
		else if(gameType == GameType.Rush && score > topScoreRush)
		{
			topScoreRush = score;
			newRecord = true;
			SocialHandler.UpdateScore(score, LeaderBoards.Rush);
		}
		// Saves whether or not a record was set.
		SaveData();
	}

	public void UpdateGamesPlayed()
	{
		gamesPlayed++;
		SaveData();
	}

	// Unlock arrays are kept as one string of '0'/'1' per array; item 0 starts unlocked.
	private static bool[] LoadUnlocks(string key, int count)
	{
		// The default "1" unlocks item 0 only. A short string leaves the rest locked, and extra
		// characters are ignored: "101" with a count of 5 gives true, false, true, false, false.
		string s = PlayerPrefs.GetString(key, "1");
		bool[] unlocked = new bool[count];
		for(int i = 0; i < count; i++)
			unlocked[i] = i < s.Length && s[i] == '1';
		return unlocked;
	}

	private static void SaveUnlocks(string key, bool[] unlocked)
	{
		// Writes one character per array entry, so the saved length follows the array's length.
		string s = "";
		foreach(bool b in unlocked)
			s += b ? "1" : "0";
		PlayerPrefs.SetString(key, s);
	}
}
