using Xunit;

public class StartTests
{
	[Fact]
	public void BootstrapOpensTheMainMenuWithTheStoreHidden()
	{
		GameRun game = new GameRun();
		string shown = game.Run("wait 0.3");
		Assert.DoesNotContain("scene: MainMenu", shown);
		shown = game.Run("wait 0.3", "screen");
		Assert.Contains("scene: MainMenu", shown);
		Assert.Contains("START", shown);
		Assert.DoesNotContain("StoreButton", shown);
		Assert.True(GameData.Instance.hideIAP);
		Assert.False(GameData.Instance.adsOn);
	}
}
