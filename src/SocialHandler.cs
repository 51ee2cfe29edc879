/*
 * Connects the game to Google Play Games through Unity's Social API. Start activates the platform
 * and signs in, and static methods report scores and achievement progress read from
 * GameData.Instance. UpdateScore stores the score and game type in static fields, and ProcessScore
 * reads them when the report completes, writes the confirmed score back to GameData and saves it.
 * On a successful sign-in, LoggedIn re-reports every achievement the saved data already qualifies
 * for and resubmits top scores above the last confirmed ones.
 */
using UnityEngine;
using GooglePlayGames;


public class SocialHandler : MonoBehaviour
{
	/// <summary>
	/// Set by Awake to the component whose Awake ran last, so a second SocialHandler replaces the
	/// first here.
	/// </summary>
	public static SocialHandler instance = null;

	/// <summary>
	/// These hold the game type and score of the pending submission, and ProcessScore reads them to
	/// pick the GameData field to update.
	/// </summary>
	public static GameType gameType;
	public static long score;

	void Awake()
	{
		instance = this;

		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		// Activate makes Play Games the provider behind Unity's Social calls, so it must run
		// before Authenticate. LoggedIn receives the sign-in result.
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate (LoggedIn);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// The game type is taken from GameData at call time. Only if the report succeeds does
	/// ProcessScore copy points into that type's saved score.
	/// </summary>
	public static void UpdateScore(long points, string leaderboard)
	{
		if (Social.localUser.authenticated)
		{
			score = points;
			gameType = GameData.Instance.gameType;

			Social.ReportScore (points, leaderboard, ProcessScore);
		}
	}

	/// <summary>
	/// Reporting 100 percent progress completes the achievement in one step. LoggedIn uses the same
	/// call to replay earned achievements.
	/// </summary>
	public static void UnlockAchievement(string achievement)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress (achievement, 100.0f, SuccessCheck);
		}
	}

	public static void UpdateSiblingRivalryAchievement() // call after multiplayer team selected
	{
		// The progress value reaches 100 once multiplayerPlays is at least 100. For example, 100
		// plays gives 100 / 100.0 * 100.0 = 100, while 99 plays gives 99 and reports nothing.
		double progress = GameData.Instance.multiplayerPlays / 100.0 * 100.0;
		
		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.SiblingRivalry, 100.0f, SuccessCheck);
		}
	}

	// *** combination acchievement code

	public static void UpdateShellAchievement() // call on shell unlock
	{
		// The cast to double keeps 4 / 5 as 0.8 instead of integer 0. The target is maxShells
		// minus one, so with maxShells 6 the achievement fires at 5 unlocked shells. The hair, eye
		// and mouth methods below follow the same rule.
		double progress = (double)GameData.Instance.shellsUnlocked / (GameData.Instance.maxShells - 1) * 100.0;

		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.Easter, 100.0f, SuccessCheck);
		}
		
		// also update combo achievement

		UpdateCombinedAchievement();
	}

	public static void UpdateHairAchievement() // call on hair unlock
	{
		double progress = (double)GameData.Instance.hairUnlocked / (GameData.Instance.maxHair - 1) * 100.0;
		
		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.Hairy, 100.0f, SuccessCheck);
		}
		
		// also update combo achievement
		
		UpdateCombinedAchievement();
	}

	public static void UpdateEyesAchievement() // call on eye unlock
	{
		double progress = (double)GameData.Instance.eyesUnlocked / (GameData.Instance.maxEyes - 1) * 100.0;
		
		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.EyesOnYou, 100.0f, SuccessCheck);
		}
		
		// also update combo achievement
		
		UpdateCombinedAchievement();
	}

	public static void UpdateMouthAchievement() // call on mouth unlock
	{
		double progress = (double)GameData.Instance.mouthUnlocked / (GameData.Instance.maxMouths - 1) * 100.0;
		
		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.MouthingOff, 100.0f, SuccessCheck);
		}
		
		// also update combo achievement
		
		UpdateCombinedAchievement();
	}

	public static void UpdateCombinedAchievement()
	{	
		// With maxima 6, 5, 5 and 4, the combined target is 5 + 4 + 4 + 3 = 16. Fifteen unlocks
		// gives 93.75 and reports nothing.
		int numUnlocked = GameData.Instance.shellsUnlocked;
		numUnlocked += GameData.Instance.hairUnlocked;
		numUnlocked += GameData.Instance.eyesUnlocked;
		numUnlocked += GameData.Instance.mouthUnlocked;

		int maxUnlockables = GameData.Instance.maxShells - 1;
		maxUnlockables += GameData.Instance.maxHair - 1;
		maxUnlockables += GameData.Instance.maxEyes - 1;
		maxUnlockables += GameData.Instance.maxMouths - 1;

		double progress = (double)numUnlocked / maxUnlockables * 100.0;

		if (Social.localUser.authenticated && progress >= 100.0)
		{
			Social.ReportProgress (Achievements.Eggcellent, 100.0f, SuccessCheck);
		}
	}

	// *** end combination acchievement code

	public static void ShowLeaderboards()
	{
		// For a user who is not signed in, the call is skipped without any message.
		if (Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
	}

	public static void ShowAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// On success, the stored score becomes the saved score for its game type and GameData is
	/// saved. Any other game type saves without changing either field. A failed report changes
	/// nothing.
	/// </summary>
	public static void ProcessScore(bool result)
	{
		if (result)
		{
			if (gameType == GameType.Classic)
			{
				// The long score is narrowed to int here. LoggedIn compares top scores against
				// these saved values to decide whether to resubmit.
				GameData.Instance.scoreSaved = (int)score;
			}
			else if (gameType == GameType.Rush)
			{
				GameData.Instance.scoreSavedRush = (int)score;
			}

			GameData.Instance.SaveData();

			Debug.Log("score submission successful");
		}
		else
		{
			Debug.Log("score submission failed");
		}
	}

	/// <summary>
	/// This completion callback is shared by all achievement reports. It only logs the outcome.
	/// </summary>
	public static void SuccessCheck(bool result)
	{
		if (result)
		{
			Debug.Log("submission successful");
		}
		else
		{
			Debug.Log("submission failed");
		}
	}

	public static void LoggedIn(bool result)
	{
		if (result)
		{
			Debug.Log("login successful");

			// **** attempt to catch up all old acchievements not yet unlocked ****

			// ** shells **
			double progress = (double)GameData.Instance.shellsUnlocked / (GameData.Instance.maxShells - 1) * 100.0;
		
			// These checks and the combined sum below repeat the Update...Achievement rules
			// against the saved counts, so unlocks earned while signed out are sent now.
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.Easter, 100.0f, SuccessCheck);
			}
		
			// ** hair **
			progress = (double)GameData.Instance.hairUnlocked / (GameData.Instance.maxHair - 1) * 100.0;
		
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.Hairy, 100.0f, SuccessCheck);
			}
		
			// ** eyes **
			progress = (double)GameData.Instance.eyesUnlocked / (GameData.Instance.maxEyes - 1) * 100.0;
		
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.EyesOnYou, 100.0f, SuccessCheck);
			}
		
			// ** mouths **
			progress = (double)GameData.Instance.mouthUnlocked / (GameData.Instance.maxMouths - 1) * 100.0;
		
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.MouthingOff, 100.0f, SuccessCheck);
			}
			
			// ** combination achievement **

			int numUnlocked = GameData.Instance.shellsUnlocked;
			numUnlocked += GameData.Instance.hairUnlocked;
			numUnlocked += GameData.Instance.eyesUnlocked;
			numUnlocked += GameData.Instance.mouthUnlocked;
			
			int maxUnlockables = GameData.Instance.maxShells - 1;
			maxUnlockables += GameData.Instance.maxHair - 1;
			maxUnlockables += GameData.Instance.maxEyes - 1;
			maxUnlockables += GameData.Instance.maxMouths - 1;
			
			progress = (double)numUnlocked / maxUnlockables * 100.0;
			
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.Eggcellent, 100.0f, SuccessCheck);
			}

			// *** classic levels ***
			if (GameData.Instance.topScore >= 25)
			{
				// The classic thresholds are separate ifs rather than else-ifs, so every tier at
				// or below topScore is reported. A top score of 160 sends six unlocks.
				UnlockAchievement(Achievements.SoftBoiled);
			}
			
			if (GameData.Instance.topScore >= 50)
			{
				UnlockAchievement(Achievements.HardBoiled);
			}
			
			if (GameData.Instance.topScore >= 75)
			{
				UnlockAchievement(Achievements.Overcooked);
			}
			
			if (GameData.Instance.topScore >= 100)
			{
				UnlockAchievement(Achievements.FossilizedEgg);
			}
			
			if (GameData.Instance.topScore >= 125)
			{
				UnlockAchievement(Achievements.SilverEgg);
			}
			
			if (GameData.Instance.topScore >= 150)
			{
				UnlockAchievement(Achievements.GoldEgg);
			}
			
			if (GameData.Instance.topScore >= 175)
			{
				UnlockAchievement(Achievements.PlatinumEgg);
			}
			
			if (GameData.Instance.topScore >= 200)
			{
				UnlockAchievement(Achievements.CantTouchThis);
			}

			// *** rush levels ***
			if (GameData.Instance.topScoreRush >= 30)
			{
				// Rush has a single tier: a rush top score of 30 or more unlocks ScramblingEgg.
				UnlockAchievement(Achievements.ScramblingEgg);
			}

			// *** sibling rivalry ***
			// as we got all old acheivements we need to recheck the score and set up any missing

			progress = GameData.Instance.multiplayerPlays / 100.0 * 100.0;
			
			if (Social.localUser.authenticated && progress >= 100.0)
			{
				Social.ReportProgress (Achievements.SiblingRivalry, 100.0f, SuccessCheck);
			}

			// rest of bonus acheivements
			if (GameData.Instance.poachAchieve)
			{
				// Each remaining achievement maps one GameData flag to one identifier.
				UnlockAchievement(Achievements.EggPoacher);
			}
			
			if (GameData.Instance.superPoachAchieve)
			{
				UnlockAchievement(Achievements.SuperEggPoacher);
			}
			
			if (GameData.Instance.rottenAchieve)
			{
				UnlockAchievement(Achievements.RottenEgg);
			}
			
			if (GameData.Instance.evilGoodAchieve)
			{
				UnlockAchievement(Achievements.EvilGoodEgg);
			}
			
			if (GameData.Instance.threeBombAchieve)
			{
				UnlockAchievement(Achievements.DoubleTap);
			}
			
			if (GameData.Instance.fiveBombAchieve)
			{
				UnlockAchievement(Achievements.Pacifist);
			}
			
			if (GameData.Instance.cookAchieve)
			{
				UnlockAchievement(Achievements.Cook);
			}
			
			if (GameData.Instance.chefAchieve)
			{
				UnlockAchievement(Achievements.Chef);
			}
			
			if (GameData.Instance.masterChefAchieve)
			{
				UnlockAchievement(Achievements.MasterChef);
			}
			
			if (GameData.Instance.addictedAchieve)
			{
				UnlockAchievement(Achievements.Addicted);
			}
			
			if (GameData.Instance.flappyAchieve)
			{
				UnlockAchievement(Achievements.Flappy);
			}

			// Only a top score above the last confirmed score is resubmitted, so an unchanged best
			// score is not sent again.
			if (GameData.Instance.topScore > GameData.Instance.scoreSaved)
			{
				long classicScore = GameData.Instance.topScore;
				// The lambda sets score and gameType just before ProcessScore, so the saved field
				// matches this submission even while the classic and rush reports are both
				// pending.
				Social.ReportScore (classicScore, LeaderBoards.Classic, success => {
					score = classicScore;
					gameType = GameType.Classic;
					ProcessScore(success);
				});
			}

			if (GameData.Instance.topScoreRush > GameData.Instance.scoreSavedRush)
			{
				long rushScore = GameData.Instance.topScoreRush;
				Social.ReportScore (rushScore, LeaderBoards.Rush, success => {
					score = rushScore;
					gameType = GameType.Rush;
					ProcessScore(success);
				});
			}
		}
		else
		{
			// A failed sign-in is only logged. The authenticated checks then keep the reporting
			// and UI methods above inactive.
			Debug.Log("login failed");
		}
	}
}
