/*
 * Checks the ad and sign-in services after Bootstrap: interstitials still report done when off or
 * unfilled, an unfilled rewarded video sets adError, a reward message is read the same under any
 * culture, and a restart with the same data folder reports the saved scores and achievements.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void VideoForSpHasNoFillAndAdsAreOffBehindTheCheck()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		Assert.False(GameData.Instance.adsOn);
		GameData.Instance.adDone = false;
		// Ads are off, yet ShowInterstitial still sets adDone, so anything waiting on it can go
		// on.
		AdHandler.ShowInterstitial("SingleGame");
		Assert.True(GameData.Instance.adDone);

		// The free-SP button is hidden with the store; shown, it offers a video that no network fills.
		GameData.Instance.hideIAP = false;
		Application.LoadLevel("Customize");
		game.Run("wait 0.1", "screen");
		string shown = game.Run("press 6", "screen");
		Assert.Contains("Watch the following video to score 20 SP", shown);
		// The rewarded video gets no fill: adError is set and no points are given.
		shown = game.Run("press 21", "screen");
		Assert.Contains("a video could not be loaded", shown);
		Assert.True(GameData.Instance.adError);
		Assert.Equal(0, GameData.Instance.spendingPoints);

		// A reward that the network does send is read the same on a device with comma decimals.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes decimals with a comma; the finally block restores the culture so
		// later tests are not affected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// The private handler is called by reflection; the number after the bar is read as 25
			// points and also kept as adReward.
			typeof(AdHandler).GetMethod("onAppLovinEventReceived", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(game.Find<AdHandler>(), new object[] { "REWARDAPPROVEDINFO|25.0" });
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(25, GameData.Instance.spendingPoints);
		Assert.Equal(25, GameData.Instance.adReward);
	}

	[Fact]
	public void InterstitialWithoutFillReportsDoneAndStartsTheCooldown()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		GameData.Instance.adsOn = true;
		GameData.Instance.adDone = false;
		AdHandler.ShowInterstitial("MainMenu");
		Assert.True(GameData.Instance.adDone);
		GameData.Instance.adDone = false;
		// Called again straight after, it leaves adDone false: the cooldown started by the first
		// call.
		AdHandler.ShowInterstitial("MainMenu");
		Assert.False(GameData.Instance.adDone);
	}

	[Fact]
	public void SignInCatchesUpAndSignedOutReportsNothing()
	{
		GameRun game = new GameRun();
		Assert.Contains("login successful", game.Output.ToString());
		game.Run("wait 1");
		GameData data = GameData.Instance;
		data.topScore = 60;
		data.topScoreRush = 31;
		data.shellsUnlocked = data.maxShells - 1;
		data.poachAchieve = true;
		data.SaveData();

		// Restarting on the same data folder loads the saved bests, which the sign-in then records
		// as saved.
		game = new GameRun("Bootstrap", game.DataDir);
		game.Run("wait 1");
		Assert.Equal(60, GameData.Instance.scoreSaved);
		Assert.Equal(31, GameData.Instance.scoreSavedRush);
		SocialHandler.ShowAchievements();
		string kept = game.Output.ToString();
		foreach (string id in new[] { Achievements.SoftBoiled, Achievements.HardBoiled, Achievements.ScramblingEgg, Achievements.Easter, Achievements.EggPoacher })
			Assert.Contains(id, kept);
		Assert.DoesNotContain(Achievements.Overcooked, kept);

		// With no social platform active, the top score still updates locally but scoreSaved stays
		// at 60.
		Social.Active = null;
		GameData.Instance.gameType = GameType.Classic;
		GameData.Instance.UpdateScore(80);
		Assert.Equal(80, GameData.Instance.topScore);
		Assert.Equal(60, GameData.Instance.scoreSaved);
	}
}
