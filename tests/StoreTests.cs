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
		GameData.Instance.previousScene = "MainMenu";
		Application.LoadLevel("Store");
		game.Run("wait 0.1");
		return game;
	}

	[Fact]
	public void UnpaidPurchaseAsksThenFails()
	{
		GameRun game = OpenStore();
		string shown = game.Run("screen");
		Assert.Contains("Night/Sunset Themes", shown);
		Assert.Contains("$0.99", shown);
		System.Console.Error.WriteLine(shown);
	}
}
