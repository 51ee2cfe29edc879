/*
 * Drives the main menu by button number and checks the screen listings, music and sensitivity
 * values, the saved prefs file, scene changes and the quit request.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuButtonsSettingsAndOverlay()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "screen");
		// Button 1 toggles music, and the listing swaps the button's image to match.
		Assert.Contains("MusicOffButton", game.Run("press 1", "screen"));
		Assert.False(MusicHandler.play);
		Assert.Contains("MusicButton", game.Run("press 1", "screen"));
		Assert.True(MusicHandler.play);

		// Each press steps the sensitivity by 0.1 and saves it to playerprefs.txt in the run's own
		// data folder.
		Assert.Contains("Control Sensitivity: / 1.1", game.Run("press 3", "screen"));
		Assert.Contains("Control Sensitivity: / 1.0", game.Run("press 2", "screen"));
		Assert.Contains("sensitivity\t1", System.IO.File.ReadAllText(game.DataDir + "/playerprefs.txt"));

		// While the overlay is up no button is drawn; any touch closes it.
		Assert.Contains("buttons:\ntexts:", game.Run("press 7", "screen").Replace("\r", ""));
		Assert.Contains("START", game.Run("tap 100 100", "screen"));

		Assert.Contains("GoogleButton", game.Run("screen"));
		Assert.Contains("Play Games achievements unlocked", game.Run("press 9"));

		Assert.Contains("scene: Customize", game.Run("press 5"));
		// Escape goes back from Customize or Extras to the menu, but on the menu itself it
		// requests quitting.
		Assert.Contains("scene: MainMenu", game.Run("key Escape", "screen"));
		Assert.Contains("scene: Extras", game.Run("press 6"));
		Assert.Contains("scene: MainMenu", game.Run("key Escape", "screen"));
		Assert.Contains("scene: Multiplayer", game.Run("press 4"));
	}

	[Fact]
	public void EggOnTheMenuNestOpensTheGame()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		// The egg sits at (0, -1) and the nest at (0, 3.5): a drag up by 4 world units reaches it.
		Assert.Contains("scene: Game", game.Run("drag 768 1900 768 1450 15"));
	}

	[Fact]
	public void StartOpensTheGameAndEscapeQuits()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "screen");
		Assert.Contains("scene: Game", game.Run("press 8"));
		// A new GameRun resets every static, so QuitRequested starts false again.
		game = new GameRun();
		game.Run("wait 1", "key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SensitivityStaysBetweenTenthAndFive()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "screen");
		GameData.Instance.sensitivity = 0.15f;
		// 0.15 - 0.1 = 0.05 falls below the floor and is raised to 0.1; a second press stays at
		// 0.1. At the top, 4.95 + 0.1 = 5.05 is cut to 5.
		Assert.Contains("Control Sensitivity: / 0.1", game.Run("press 2", "screen"));
		Assert.Contains("Control Sensitivity: / 0.1", game.Run("press 2", "screen"));
		GameData.Instance.sensitivity = 4.95f;
		Assert.Contains("Control Sensitivity: / 5.0", game.Run("press 3", "screen"));
		Assert.Equal(5f, GameData.Instance.sensitivity);
	}
}
