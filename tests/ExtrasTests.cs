/*
 * Drives the Extras screen through GameRun command scripts. It checks the credits, the outside
 * links (via the "open url: " lines that the stub Application.OpenURL prints), the rating prompt,
 * theme cycling, the locked-theme purchase dialog and the instructions toggle. OpenExtras opens
 * the screen from the main menu, and the tap constants hit boxes by their centres. Saved values
 * are checked by starting a fresh "Bootstrap" run on the same DataDir.
 */
using UnityEngine;
using Xunit;

public class ExtrasTests
{
	// The centres of the Extras boxes, top to bottom, and of the confirm dialog's buttons.
	private const string BackgroundBox = "tap 768 641", BorderBox = "tap 768 911", InstructionsBox = "tap 768 1181";
	private const string DialogDeny = "tap 378 1017", DialogConfirm = "tap 1158 1017";

	private static GameRun OpenExtras()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "tap 501 1552", "wait 0.2");
		return game;
	}

	[Fact]
	public void ExtrasFromTheMenuShowsCreditsLinksRatingAndGoesBack()
	{
		GameRun game = new GameRun();
		string shown = game.Run("wait 1", "screen", "press 6", "wait 0.2", "screen");
		Assert.Contains("scene: Extras", shown);
		foreach (string box in new[] { "CREDITS", "BACKGROUND THEME", "BORDER THEME", "MULTIPLAYER INSTRUCTIONS", "RATE THIS GAME", "Oasis: Path to Redemption" })
			Assert.Contains(box, shown);
		shown = game.Run("press 2", "screen");
		Assert.Contains("Sam Rowe / Creator", shown);
		shown = game.Run("press 2", "press 3", "press 4", "press 1", "screen");
		// Carriage returns are removed so the check can require a line end right after the first
		// address, which is a prefix of an address opened later.
		Assert.Contains("open url: http://www.braveno.com\n", shown.Replace("\r", ""));
		Assert.Contains("open url: http://www.comixology.com/Sam-Rowe/comics-publisher/609-0?app=1", shown);
		Assert.Contains("open url: http://www.amazon.com/dp/B0068R6JCC", shown);
		Assert.Contains("CREDITS", shown);
		shown = game.Run("press 6");
		Assert.Contains("UniRate: \"Rate this game?", shown);
		shown = game.Run("press 7", "screen");
		Assert.Contains("Oasis: Path to Redemption is not yet available for Android. Go to the official webpage?", shown);
		shown = game.Run("press 9", "screen");
		Assert.Contains("open url: http://www.braveno.com/#!oasis/c1el7", shown);
		shown = game.Run("press 1", "wait 0.3");
		Assert.Contains("scene: MainMenu", shown);
	}

	[Fact]
	public void OwnedThemesCycleOneToThreeWrapAndAreSaved()
	{
		GameRun game = OpenExtras();
		GameData.Instance.themes = true;
		// Both renderers are fetched once; each later check reads the sprite that the last tap set
		// on them.
		SpriteRenderer fg = game.Find<ExtrasCamera>().fg.GetComponent<SpriteRenderer>();
		SpriteRenderer bg = game.Find<ExtrasCamera>().bg.GetComponent<SpriteRenderer>();
		string shown = game.Run(BorderBox, "screen");
		Assert.Equal(2, GameData.Instance.fgTheme);
		Assert.Contains("-Night-", shown);
		Assert.Equal("Themes/Foreground2", fg.sprite.name);
		shown = game.Run(BorderBox, "screen");
		Assert.Equal(3, GameData.Instance.fgTheme);
		Assert.Contains("-Sunset-", shown);
		// A third border tap wraps from 3 back to 1.
		game.Run(BorderBox);
		Assert.Equal(1, GameData.Instance.fgTheme);
		Assert.Equal("Themes/Foreground1", fg.sprite.name);
		// The border tap takes the foreground to 2, and the background tap moves the background
		// from 1 to 2.
		game.Run(BorderBox, BackgroundBox);
		Assert.Equal(2, GameData.Instance.bgTheme);
		Assert.Equal("Themes/Background2", bg.sprite.name);
		new GameRun("Bootstrap", game.DataDir);
		Assert.Equal(2, GameData.Instance.fgTheme);
		Assert.Equal(2, GameData.Instance.bgTheme);
	}

	[Fact]
	public void LockedThemesAskThePriceAndStayLockedWhenUnpaid()
	{
		GameRun game = OpenExtras();
		string shown = game.Run(BackgroundBox, "screen");
		Assert.Contains("Purchase foreground and background themes for $0.99?", shown);
		// While the purchase dialog is up, the IAPButton is listed as disabled; the last check
		// shows it enabled again after the failure.
		Assert.Contains("IAPButton (207, 528, 1122, 227) disabled", shown);
		shown = game.Run(DialogDeny, "wait 0.2", "screen");
		Assert.DoesNotContain("Purchase failed", shown);
		Assert.DoesNotContain("DenySmallButton", shown);
		// Confirming with nothing paid reports the failure, clears processingPayment and leaves
		// both themes locked at 1.
		shown = game.Run(BorderBox, DialogConfirm, "wait 0.2", "screen");
		Assert.Contains("Purchase failed: unpaid", shown);
		Assert.False(PurchaseHandler.processingPayment);
		Assert.False(GameData.Instance.themes);
		Assert.Equal(1, GameData.Instance.bgTheme);
		Assert.Equal(1, GameData.Instance.fgTheme);
		Assert.Contains("-Locked-", shown);
		Assert.DoesNotContain("disabled", shown);
	}

	[Fact]
	public void InstructionsToggleIsSaved()
	{
		GameRun game = OpenExtras();
		// The first tap turns instructions off, so they start on; the third tap leaves them off,
		// which the fresh run reads back.
		string shown = game.Run(InstructionsBox, "screen");
		Assert.False(GameData.Instance.mpInstructions);
		Assert.Contains("-Off-", shown);
		shown = game.Run(InstructionsBox, "screen");
		Assert.True(GameData.Instance.mpInstructions);
		Assert.Contains("-On-", shown);
		game.Run(InstructionsBox);
		new GameRun("Bootstrap", game.DataDir);
		Assert.False(GameData.Instance.mpInstructions);
	}
}
