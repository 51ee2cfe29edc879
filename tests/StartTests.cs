/*
 * Drives the game headlessly through GameRun, feeding it text commands and checking the returned
 * screen dump and GameData state: after boot, in the APDemo scene, and across restarts that reuse
 * one data directory.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootstrapOpensTheMainMenuWithTheStoreHidden()
	{
		GameRun game = new GameRun();
		string shown = game.Run("wait 0.3");
		// One 0.3-second wait is not enough for the main menu to show; the second wait on the same
		// run is.
		Assert.DoesNotContain("scene: MainMenu", shown);
		shown = game.Run("wait 0.3", "screen");
		Assert.Contains("scene: MainMenu", shown);
		Assert.Contains("START", shown);
		Assert.DoesNotContain("StoreButton", shown);
		Assert.True(GameData.Instance.hideIAP);
		Assert.False(GameData.Instance.adsOn);
	}
}

public class DemoAndSaveTests
{
	[Fact]
	public void DemoShowsTheThreeRefusedChecks()
	{
		GameRun game = new GameRun("APDemo");
		string shown = game.Run("screen");
		Assert.Contains("guitext: Bundle Invalid!", shown);
		Assert.Contains("guitext: Store Not Found!", shown);
		Assert.Contains("guitext: Installer Invalid!", shown);
	}

	[Fact]
	public void SavedDataSurvivesARestart()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "screen", "press 1", "press 3", "press 5", "key Escape");
		GameData.Instance.gameType = GameType.Rush;
		GameData.Instance.UpdateScore(12);

		// Passing the old DataDir starts a new run over the same saved files, so the settings
		// changed above must come back.
		game = new GameRun("Bootstrap", game.DataDir);
		string shown = game.Run("wait 1", "screen");
		Assert.Contains("MusicOffButton", shown);
		Assert.Contains("Control Sensitivity: / 1.1", shown);
		Assert.False(MusicHandler.play);
		Assert.Equal(12, GameData.Instance.topScoreRush);
		// The Rush score of 12 is expected both as the top score and as spending points.
		Assert.Equal(12, GameData.Instance.spendingPoints);
		Assert.False(GameData.Instance.firstRun);
	}

	[Fact]
	public void VideoCountStartsAgainOnANewDay()
	{
		GameRun game = new GameRun();
		GameData.Instance.videoPlays = 5;
		GameData.Instance.SaveData();
		// A restart on the same day keeps the count of 5.
		new GameRun("Bootstrap", game.DataDir);
		Assert.Equal(5, GameData.Instance.videoPlays);
		// Storing a past day under videoDay makes the next start count as a new day, which resets
		// videoPlays to 0.
		PlayerPrefs.SetString("videoDay", "2000-01-01");
		PlayerPrefs.Save();
		new GameRun("Bootstrap", game.DataDir);
		Assert.Equal(0, GameData.Instance.videoPlays);
	}
}
