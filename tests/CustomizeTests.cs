/*
 * Drives the Customize screen through GameRun command scripts and checks its prices, unlock
 * dialogs, picks and saved outfit against GameData.Instance and the text that Run returns for
 * "screen". OpenCustomize opens the screen from the main menu, Press turns a printed listing into
 * a numbered press, and Prices reads the item boxes from GUI.Controls. Persistence is checked by
 * starting a fresh "Bootstrap" run on the first run's DataDir and then reading GameData.Instance
 * again.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
	private const string ShellTab = "tap 120 275", HairTab = "tap 120 405", EyesTab = "tap 120 535", MouthTab = "tap 120 665";
	private const string LeftArrow = "tap 226 1400", RightArrow = "tap 1328 1400";
	/// <summary>
	/// SwipeForward drags from right to left and SwipeBack from left to right along one row; the
	/// price test shows the first moving one page on and the second moving one page back.
	/// </summary>
	private const string SwipeForward = "drag 1100 1210 400 1210", SwipeBack = "drag 400 1210 1100 1210";
	private const string SecondItem = "tap 768 1051";

	private static GameRun OpenCustomize()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "tap 501 1408", "wait 0.2");
		return game;
	}

	// "press N" for the last listed button of that style in what "screen" printed.
	private static string Press(string shown, string style)
	{
		// RightToLeft makes Regex.Match return the last match, so with "3. LeftButton " and "9.
		// LeftButton " both listed this gives "press 9"; with no match the number is empty.
		return "press " + Regex.Match(shown, @"(\d+)\. " + style + " ", RegexOptions.RightToLeft).Groups[1].Value;
	}

	// The price drawn on each item box of the page shown, in order; "-" for an unlocked item.
	private static string Prices()
	{
		List<string> prices = new List<string>();
		foreach (GUIControl control in GUI.Controls)
		{
			// An IconButton opens a "-" entry, and a later label holding ">N SP<" replaces it only
			// while it is still "-". Each box therefore gets at most one price, and labels before
			// the first box are skipped.
			if (control.kind == "button" && control.style == "IconButton")
				prices.Add("-");
			else if (control.kind == "label" && prices.Count > 0 && prices[prices.Count - 1] == "-" && Regex.IsMatch(control.text, @">[\d,]+ SP<"))
				prices[prices.Count - 1] = Regex.Match(control.text, @">([\d,]+) SP<").Groups[1].Value;
		}
		return string.Join(" ", prices);
	}

	[Fact]
	public void CustomizeFromTheMenuBuysPicksAndSavesAnOutfit()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		GameData.Instance.spendingPoints = 60;
		string shown = game.Run("screen", "press 5", "wait 0.2", "screen");
		Assert.Contains("scene: Customize", shown);
		Assert.Contains("60 SP", shown);
		Assert.Contains("  Shell\n  Hair\n  Eyes\n  Mouth\n", shown.Replace("\r", ""));
		shown = game.Run("press 4", "screen", Press(shown, "RightButton"), "wait 0.3", "screen");
		Assert.Contains("75 SP", shown);
		shown = game.Run(Press(shown, "LeftButton"), "wait 0.3", "screen");
		Assert.DoesNotContain("75 SP", shown);
		shown = game.Run("press 8", "screen");
		Assert.Contains("Unlock this item for 50 SP?", shown);
		shown = game.Run(Press(shown, "ConfirmSmallButton"), "screen");
		// Confirming the 50 SP unlock from 60 SP leaves 10 SP, which the fresh run on the same
		// data reads back below.
		Assert.Contains("10 SP", shown);
		Assert.Contains("IconButton [mouth_small/mouthsmall1]", shown);
		game.Run("press 8");
		// Pressing the now-unlocked box again picks it for the camera's mouth sprite; leaving with
		// "press 6" then puts it into GameData.
		Assert.Equal("mouth/mouth1", game.Find<CustomCamera>().mouthSprite.GetComponent<SpriteRenderer>().sprite.name);
		shown = game.Run("press 6", "wait 0.3");
		Assert.Contains("scene: MainMenu", shown);
		Assert.Equal("mouth/mouth1", GameData.Instance.mouth);
		// A later visit that ends with "press 5" also returns to the menu, and the saved mouth
		// stays unchanged.
		shown = game.Run("screen", "press 5", "wait 0.2", "screen", "press 4", "press 7", "press 5", "wait 0.3");
		Assert.Contains("scene: MainMenu", shown);
		Assert.Equal("mouth/mouth1", GameData.Instance.mouth);
		new GameRun("Bootstrap", game.DataDir);
		Assert.Equal("mouth/mouth1", GameData.Instance.mouth);
		Assert.Equal(10, GameData.Instance.spendingPoints);
		Assert.True(GameData.Instance.unlockedMouth[1]);
	}

	[Fact]
	public void PricesFollowEachPartsTiersOnEveryPage()
	{
		GameRun game = OpenCustomize();
		// Only the first box of each part starts unlocked, shown as "-"; shells fill nine boxes on
		// page one and one box on page two.
		Assert.Equal("- 200 200 200 200 200 200 200 200", Prices());
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("200", Prices());
		game.Run(HairTab);
		Assert.Equal("- 50 50 50 50 50 50 50 50", Prices());
		game.Run(SwipeForward, "wait 0.3");
		Assert.Equal("50 75 75 75 75 75 75 75 75", Prices());
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("75 75 100 100 100 100", Prices());
		// A right arrow on the last page stays there, so the prices repeat.
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("75 75 100 100 100 100", Prices());
		game.Run(SwipeBack, "wait 0.3");
		Assert.Equal("50 75 75 75 75 75 75 75 75", Prices());
		game.Run(EyesTab);
		Assert.Equal("- 50 50 50 50 50 75 75 75", Prices());
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("75 75 75 100 100 100", Prices());
		game.Run(MouthTab);
		Assert.Equal("- 50 50 50 50 50 50 50 50", Prices());
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("50 50 75 75 75 75 75 75 75", Prices());
		game.Run(RightArrow, "wait 0.3");
		Assert.Equal("75 100 100 100", Prices());
		game.Run(LeftArrow, "wait 0.3", LeftArrow, "wait 0.3");
		Assert.Equal("- 50 50 50 50 50 50 50 50", Prices());
	}

	[Fact]
	public void UnlockTakesSpOnlyWhenAffordableAndConfirmed()
	{
		GameRun game = OpenCustomize();
		// 199 SP is one short of the 200 SP shell price, so the dialog offers only its confirm
		// button, which closes it and changes nothing.
		GameData.Instance.spendingPoints = 199;
		string shown = game.Run(SecondItem, "screen");
		Assert.Contains("You don't have enough SP!", shown);
		Assert.DoesNotContain("DenySmallButton", shown);
		shown = game.Run(Press(shown, "ConfirmSmallButton"), "screen");
		Assert.DoesNotContain("ConfirmSmallButton", shown);
		Assert.Equal(199, GameData.Instance.spendingPoints);
		Assert.False(GameData.Instance.unlockedShell[1]);

		GameData.Instance.spendingPoints = 200;
		shown = game.Run(SecondItem, "screen");
		Assert.Contains("Unlock this item for 200 SP?", shown);
		shown = game.Run(Press(shown, "DenySmallButton"), "wait 0.2", "screen");
		Assert.DoesNotContain("DenySmallButton", shown);
		Assert.Equal(200, GameData.Instance.spendingPoints);
		Assert.False(GameData.Instance.unlockedShell[1]);
		Assert.Equal(0, GameData.Instance.shellsUnlocked);

		// Paying exactly 200 SP from 200 SP leaves 0 SP and counts one shell unlock.
		shown = game.Run(SecondItem, "screen");
		game.Run(Press(shown, "ConfirmSmallButton"), "wait 0.2");
		Assert.Equal(0, GameData.Instance.spendingPoints);
		Assert.True(GameData.Instance.unlockedShell[1]);
		Assert.Equal(1, GameData.Instance.shellsUnlocked);
		new GameRun("Bootstrap", game.DataDir);
		Assert.Equal(0, GameData.Instance.spendingPoints);
		Assert.True(GameData.Instance.unlockedShell[1]);
		Assert.Equal(1, GameData.Instance.shellsUnlocked);
	}
}
