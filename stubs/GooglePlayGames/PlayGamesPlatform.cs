// Stand-in for the Google Play Games plug-in's social platform: Activate makes it Social.Active, and it passes every call to its client.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled = false;

		private readonly IPlayGamesClient client;
		private readonly LocalUser user;

		private PlayGamesPlatform(IPlayGamesClient client)
		{
			this.client = client;
			user = new LocalUser(client);
		}

		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
			Social.Active = platform;
			Log("activated with " + platform.client.GetType().Name);
			return platform;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Log("ReportScore " + score + " to " + board);
			client.SubmitScore(board, score, callback);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Log("ReportProgress " + achievementID + " " + progress);
			if (progress >= 100.0)
			{
				client.UnlockAchievement(achievementID, callback);
			}
			else if (callback != null)
			{
				callback(client.IsAuthenticated());
			}
		}

		public void ShowLeaderboardUI()
		{
			client.ShowLeaderboardUI();
		}

		public void ShowAchievementsUI()
		{
			client.ShowAchievementsUI();
		}

		private static void Log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("PlayGamesPlatform: " + message);
			}
		}

		private class LocalUser : ILocalUser
		{
			private readonly IPlayGamesClient client;

			public LocalUser(IPlayGamesClient client)
			{
				this.client = client;
			}

			public void Authenticate(Action<bool> callback)
			{
				client.Authenticate(callback);
			}

			public bool authenticated
			{
				get { return client.IsAuthenticated(); }
			}
		}
	}
}
