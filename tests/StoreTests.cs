/*
 * Exercises the store scene and the purchase flow, where OpenIAB's static paid set decides which
 * SKUs are answered as paid. OpenStore boots a run, waits for the menu, then loads Store with
 * MainMenu recorded as the scene to return to. The tests cover an unpaid purchase, a restore, a
 * paid grant for each SKU, and items granted back from the inventory at start.
 */
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

// Behind the refused licence check the store button is hidden, so these open the store directly.
public class StoreTests
{
	private static GameRun OpenStore()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		// Set before loading Store so that the back press at the end of the first test returns to
		// MainMenu.
		GameData.Instance.previousScene = "MainMenu";
		Application.LoadLevel("Store");
		game.Run("wait 0.1");
		return game;
	}

	[Fact]
	public void UnpaidPurchaseAsksWaitsAndGrantsNothing()
	{
		GameRun game = OpenStore();
		string shown = game.Run("screen");
		Assert.Contains("Night/Sunset Themes", shown);
		Assert.Contains("$0.99", shown);
		Assert.DoesNotContain("Remove Ads", shown);

		shown = game.Run("press 3", "screen");
		Assert.Contains("Purchase Night/Sunset Themes for $0.99?", shown);
		// While the confirm question is open, the item button is listed as disabled.
		Assert.Contains("IAPButton (207, 290, 1122, 227) disabled", shown);
		// The confirm button's press number is read from its line in the dump, as the text before
		// the first dot, rather than being hard-coded.
		string confirm = shown.Split('\n').First(l => l.Contains("ConfirmSmallButton")).Trim().Split('.')[0];

		Assert.Contains("Purchase failed: unpaid", game.Run("press " + confirm, "screen"));
		// After a failed payment, processingPayment must be cleared and the themes must stay
		// locked.
		Assert.False(PurchaseHandler.processingPayment);
		Assert.False(GameData.Instance.themes);
		Assert.Contains("Night/Sunset Themes", game.Run("screen"));

		// A drag whose touches report no time since the last one still scrolls the list to a real spot.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Ended })
			Engine.Frame(new[] { new Touch { position = new Vector2(768, 1024), deltaPosition = new Vector2(0, 30), phase = phase } }, new KeyCode[0], new KeyCode[0]);
		shown = game.Run("wait 0.5", "screen");
		Assert.Contains("Night/Sunset Themes", shown);
		Assert.DoesNotContain("NaN", shown);

		Assert.Contains("scene: MainMenu", game.Run("press 1"));
	}

	[Fact]
	public void RestoreReportsRestored()
	{
		GameRun game = OpenStore();
		game.Run("screen");
		// The restore result is expected both as the store's message and as the shown
		// confirmation.
		string shown = game.Run("press 2", "screen");
		Assert.Contains("Transactions restored successfully", shown);
		Assert.Contains("Purchases restored!", shown);
	}

	[Fact]
	public void PaidAnswersGrantEachItem()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		GameData data = GameData.Instance;
		data.adsOn = true;
		// Each SKU is marked paid before it is bought, and a 0.1-second wait lets the answer be
		// handled before the next purchase starts.
		foreach (string sku in new[] { PurchaseHandler.SKU_ADS, PurchaseHandler.SKU_SP, PurchaseHandler.SKU_GOLD, PurchaseHandler.SKU_CENTURY, PurchaseHandler.SKU_THEMES, PurchaseHandler.SKU_ALL })
		{
			OpenIAB.paid.Add(sku);
			PurchaseHandler.PurchaseItem(sku);
			game.Run("wait 0.1");
			Assert.False(PurchaseHandler.processingPayment);
		}
		// After all six purchases, ads are off, 2000 spending points are held, every shell and
		// theme flag is set, and all cosmetic lists are unlocked, with each counter at its maximum
		// index.
		Assert.False(data.adsOn);
		Assert.Equal(2000, data.spendingPoints);
		Assert.True(data.goldShell && data.blackShell && data.themes);
		Assert.True(data.unlockedHair.All(u => u) && data.unlockedEyes.All(u => u) && data.unlockedMouth.All(u => u) && data.unlockedShell.All(u => u));
		Assert.Equal(data.maxHair - 1, data.hairUnlocked);
		Assert.Equal(data.maxShells - 1, data.shellsUnlocked);

		// Owned items come back from the inventory at start; an owned SP pack is consumed, not granted.
		game = new GameRun();
		OpenIAB.paid.Add(PurchaseHandler.SKU_GOLD);
		OpenIAB.paid.Add(PurchaseHandler.SKU_SP);
		game.Run("wait 1");
		Assert.True(GameData.Instance.goldShell);
		Assert.Equal(0, GameData.Instance.spendingPoints);
	}
}
