// Stand-in for the Google Play Games sign-in service on the device: signs in a local player and keeps
// the best score per leaderboard and the unlocked achievements in memory; every call succeeds.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
	public class AndroidClient : IPlayGamesClient
	{
		private bool authenticated;
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		private readonly HashSet<string> achievements = new HashSet<string>();

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Answer(callback);
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
			}
			Answer(callback);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			achievements.Add(achievementId);
			Answer(callback);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
		}

		public void ShowLeaderboardUI()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> entry in bestScores)
			{
				lines.Add(entry.Key + " = " + entry.Value);
			}
			Debug.Log("Play Games best scores: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
		}

		private static void Answer(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
