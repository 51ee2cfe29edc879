// Stand-in for the Google Play Games plug-in's editor client: sign-in fails, nothing is kept, callbacks get false.
using System;

namespace GooglePlayGames.BasicApi
{
	public class DummyClient : IPlayGamesClient
	{
		public void Authenticate(Action<bool> callback)
		{
			Answer(callback);
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			Answer(callback);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			Answer(callback);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}

		private static void Answer(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}
