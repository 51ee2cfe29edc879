// Stand-in for the Google Play Games plug-in's client interface (only what the platform and the two clients use).
using System;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);
		bool IsAuthenticated();
		void SubmitScore(string leaderboardId, long score, Action<bool> callback);
		void UnlockAchievement(string achievementId, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
