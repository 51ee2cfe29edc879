using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The two-player mode. Egg 1 (playerNum 0) plays from the bottom half, egg 2 from the top.
// Enemy, bomb and nest spots are random, so the tests read or place them at run time.
public class MultiplayerTests
{
	// Main menu, MULTIPLAYER, then a tap in the dead zone between the halves closes the instructions.
	private static GameRun OpenMultiplayer(string dataDir = null)
	{
		GameRun game = new GameRun(dataDir: dataDir);
		game.Run("wait 1", "screen", "press 4", "wait 0.2", "tap 768 1024");
		return game;
	}

	// Egg 1 (at y -5) is dragged up to y -1 and egg 2 (at y 5) down to y 1: both touch the nest.
	private static string StartRound(GameRun game)
	{
		return game.Run("drag 768 1800 768 1400", "drag 768 300 768 700");
	}

	private static PlayerEgg Egg(int playerNum)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(PlayerEgg)).Cast<PlayerEgg>().First(p => p.playerNum == playerNum);
	}

	private static Enemy[] Enemies()
	{
		return (Enemy[])UnityEngine.Object.FindObjectsOfType(typeof(Enemy));
	}

	// Lists the screen and presses the nth enabled button whose listing starts with the given text.
	private static string Press(GameRun game, string start, int nth = 0)
	{
		string shown = game.Run("screen");
		string number = Regex.Matches(shown, @"^  (\d+)\. (.*)$", RegexOptions.Multiline).Cast<Match>()
			.Where(m => m.Groups[2].Value.StartsWith(start) && !m.Groups[2].Value.EndsWith("disabled"))
			.ElementAt(nth).Groups[1].Value;
		return game.Run("press " + number);
	}

	[Fact]
	public void BothEggsOnTheNestStartTheFirstRound()
	{
		GameRun game = new GameRun();
		string shown = game.Run("wait 1", "screen", "press 4", "wait 0.2", "screen");
		Assert.Contains("scene: Multiplayer", shown);
		Assert.DoesNotContain("-SET RULES-", shown);
		shown = game.Run("tap 768 1024", "drag 768 1800 768 1400", "screen");
		Assert.Contains("-SET RULES-", shown);
		Assert.Contains("Waiting for Player 2", shown);
		shown = game.Run("drag 768 300 768 700", "screen");
		Assert.Contains("PauseButton", shown);
		Assert.Contains("-Round 1-", shown);
		Assert.DoesNotContain("-SET RULES-", shown);
		Assert.True(Egg(0).multiplayerGameStarted && Egg(1).multiplayerGameStarted);
		Assert.Equal(1, GameData.Instance.multiplayerPlays);
		Assert.DoesNotContain("exception", shown);
	}

	[Fact]
	public void RulesPanelCyclesEachModesRoundsAndSavesThem()
	{
		GameRun game = OpenMultiplayer();
		Press(game, "label \"-SET RULES-\"");
		string shown = game.Run("screen");
		Assert.Contains("TOP SCORE (BEST OF 1 2 3 4 -5- )", shown);
		// Enabled buttons: the close button, then the boxes TopScore, LastEggStanding, EggBomber, FriendlyEggGrab.
		Press(game, "RulesButton");
		MpGame mp = GameData.Instance.mpGame;
		Assert.Equal(1, mp.roundsTotal);
		Assert.Equal(1, mp.roundsToWin);
		Press(game, "label (", 0);
		Assert.Equal(GameMode.LastEggStanding, mp.gameMode);
		Assert.Equal(5, mp.roundsTotal);
		Assert.Equal(3, mp.roundsToWin);
		int[] totals = { 7, 9, 1, 3 };
		int[] toWin = { 4, 5, 1, 2 };
		for (int i = 0; i < totals.Length; i++)
		{
			Press(game, "RulesButton");
			Assert.Equal(totals[i], mp.roundsTotal);
			Assert.Equal(toWin[i], mp.roundsToWin);
		}
		shown = game.Run("screen");
		Assert.Contains("LAST EGG STANDING (BEST OF 1 -3- 5 7 9 )", shown);
		Assert.Contains("(First to 2 wins)", shown);
		Press(game, "IAPBackButton");
		shown = game.Run("screen");
		Assert.Contains("lastEggText", shown);
		Assert.Contains("label \"-SET RULES-\"", shown);
		Assert.Equal(GameMode.LastEggStanding, GameData.Instance.mpGame.gameMode);

		game = OpenMultiplayer(game.DataDir);
		Assert.Equal(1, GameData.Instance.modeSettings[GameMode.TopScore]);
		Assert.Equal(3, GameData.Instance.modeSettings[GameMode.LastEggStanding]);
		Assert.Equal(5, GameData.Instance.modeSettings[GameMode.EggBomber]);
		// After the restart the match plays TopScore's saved single round: both eggs dying at once
		// ends round 1 on the game-over screen.
		StartRound(game);
		game.Run("wait 1.1");
		Enemies()[0].transform.position = Egg(0).transform.position;
		Enemies()[1].transform.position = Egg(1).transform.position;
		shown = game.Run("wait 1.5", "screen");
		Assert.Contains("-PLAY AGAIN-", shown);
		Assert.Contains("-BACK-", shown);
		Assert.DoesNotContain("ROUND 1 END!", shown);
	}

	[Fact]
	public void FirstEggToDieGivesTheRoundAndRoundsToWinEndTheMatch()
	{
		GameRun game = OpenMultiplayer();
		GameData.Instance.mpGame = new MpGame { gameMode = GameMode.EggBomber, roundsTotal = 3, roundsToWin = 2 };
		PlayerEgg egg1 = Egg(0);
		PlayerEgg egg2 = Egg(1);
		for (int round = 1; round <= 2; round++)
		{
			StartRound(game);
			// The bomb to pick up lies at a random spot, so egg 1 is handed one; a double tap blasts egg 2.
			egg1.bombs = 1;
			game.Run("tap 768 1800", "tap 768 1800", "wait 0.2");
			Assert.True(egg2.dead);
			Assert.Equal(round, egg1.winCount);
			string shown = game.Run("wait 1", "screen");
			Assert.True(GameData.Instance.gameOver);
			if (round == 1)
			{
				Assert.Contains("ROUND 1 END!", shown);
				Assert.Contains("1st: PLAYER 1 -1 WINS- / 2nd: PLAYER 2 -0 WINS- / (FIRST TO 2 WINS)", shown);
				Press(game, "label \"-NEXT ROUND-\"");
				Assert.Equal(2, GameData.Instance.mpGame.round);
				Assert.False(egg2.dead);
			}
			else
			{
				Assert.DoesNotContain("-NEXT ROUND-", shown);
				Assert.Contains("-PLAY AGAIN-", shown);
				// Player 1's view is drawn first: it won, player 2 lost.
				Assert.True(shown.IndexOf("winTexture") < shown.IndexOf("loseTexture"));
			}
		}
		Press(game, "label \"-PLAY AGAIN-\"");
		Assert.Equal(1, GameData.Instance.mpGame.round);
		Assert.Equal(0, egg1.winCount);

		// LastEggStanding: an enemy reaching egg 1 first gives egg 2 the round and, at 1 to win, the match.
		GameData.Instance.mpGame = new MpGame { gameMode = GameMode.LastEggStanding, roundsTotal = 1, roundsToWin = 1 };
		StartRound(game);
		Assert.Equal(10, Enemies().Length);
		Enemies()[0].transform.position = egg1.transform.position;
		string end = game.Run("wait 1.2", "screen");
		Assert.True(egg1.dead);
		Assert.True(egg2.won);
		Assert.Equal(1, egg2.winCount);
		Assert.Equal(0, egg1.winCount);
		Assert.Contains("-PLAY AGAIN-", end);
		Assert.True(end.IndexOf("loseTexture") < end.IndexOf("winTexture"));
		Assert.DoesNotContain("exception", end);
	}

	[Fact]
	public void FriendlyEggGrabTimeUpGivesTheRoundToTheHigherScoreUntilRoundsTotal()
	{
		GameRun game = OpenMultiplayer();
		GameData.Instance.mpGame = new MpGame { gameMode = GameMode.FriendlyEggGrab, roundsTotal = 2, roundsToWin = 2 };
		PlayerEgg egg1 = Egg(0);
		PlayerEgg egg2 = Egg(1);
		Assert.Contains("60.0", game.Run("wait 0.5", "screen"));
		StartRound(game);
		Assert.Equal(15, Enemies().Count(e => e.name == "Enemy"));
		Assert.Equal(5, Enemies().Count(e => e.name == "Friend"));
		Assert.InRange(GameData.Instance.timeLeft, 59f, 59.9f);
		// Friends sit at random spots, so the points are set; the clock is set near its end.
		egg1.score = 3;
		egg2.score = 1;
		GameData.Instance.timeLeft = 0.1f;
		string shown = game.Run("wait 0.3", "screen");
		Assert.True(GameData.Instance.gameOver);
		Assert.Equal(0f, GameData.Instance.timeLeft);
		Assert.True(egg1.won);
		Assert.False(egg2.won);
		Assert.Contains("ROUND 1 END!", shown);
		Assert.Contains("1st: PLAYER 1 -3 POINTS- / 2nd: PLAYER 2 -1 POINTS- / (HIGHEST AFTER 2 ROUNDS WINS)", shown);
		Press(game, "label \"-NEXT ROUND-\"");
		Assert.Equal(2, GameData.Instance.mpGame.round);
		Assert.Equal(60f, GameData.Instance.timeLeft);
		Assert.Equal(3, egg1.score);

		StartRound(game);
		egg2.score = 5;
		GameData.Instance.timeLeft = 0.1f;
		shown = game.Run("wait 0.3", "screen");
		Assert.True(egg2.won);
		Assert.False(egg1.won);
		Assert.Contains("-PLAY AGAIN-", shown);
		Assert.True(shown.IndexOf("loseTexture") < shown.IndexOf("winTexture"));
	}

	[Fact]
	public void TopScoreDeadEggRevivesProtectedUntilItMovesAway()
	{
		GameRun game = OpenMultiplayer();
		StartRound(game);
		PlayerEgg egg2 = Egg(1);
		// Enemies drift at random once their spawn animation ends (1 s): one is kept and stopped, and
		// the nest is moved out of the eggs' way so no grab spawns more.
		game.Run("wait 1.1");
		Enemy enemy = Enemies()[0];
		foreach (Enemy e in Enemies().Skip(1))
			UnityEngine.Object.Destroy(e.gameObject);
		enemy.rigidbody2D.velocity = Vector2.zero;
		game.Find<MultiplayerCamera>().nest.transform.position = new Vector2(4.5f, -7.5f);
		enemy.transform.position = egg2.transform.position;
		game.Run("wait 0.1");
		Assert.True(egg2.dead);
		// A second later it fades out and comes back half transparent, with the enemy still on it.
		game.Run("wait 3.3");
		Assert.False(egg2.dead);
		Assert.False(GameData.Instance.gameOver);
		Assert.Equal(0.5f, egg2.egg.GetComponent<SpriteRenderer>().color.a);
		// Back as an angel it still moves the nest on and brings enemies, but scores nothing.
		Nest nest = game.Find<MultiplayerCamera>().nest;
		nest.transform.position = egg2.transform.position;
		game.Run("wait 0.1");
		Assert.True(Vector2.Distance(nest.transform.position, egg2.transform.position) >= 3);
		Assert.True(Enemies().Length > 1);
		Assert.Equal(0, egg2.score);
		foreach (Enemy e in Enemies().Where(e => e != enemy))
			UnityEngine.Object.Destroy(e.gameObject);
		nest.transform.position = new Vector2(4.5f, -7.5f);
		enemy.transform.position = new Vector2(-4, 0);
		game.Run("wait 0.1");
		enemy.transform.position = egg2.transform.position;
		game.Run("wait 0.5");
		Assert.False(egg2.dead);
		// Moving 2 units away (finger up in the top half) ends the protection; the next hit kills.
		Vector3 revived = egg2.transform.position;
		game.Run("drag 768 300 768 100");
		Assert.Equal(revived.y + 2, egg2.transform.position.y, 2);
		Assert.Equal(1f, egg2.egg.GetComponent<SpriteRenderer>().color.a);
		enemy.transform.position = egg2.transform.position;
		game.Run("wait 0.1");
		Assert.True(egg2.dead);

		// A new round ends the protection too: an egg revived at its start spot is hit again.
		egg2.transform.position = new Vector2(0, 5);
		game.Run("wait 3.3");
		game.Find<MultiplayerCamera>().ResetGame();
		Enemy fresh = (Enemy)UnityEngine.Object.Instantiate(egg2.enemyPrefab);
		game.Run("wait 0.1");
		fresh.transform.position = egg2.transform.position;
		game.Run("wait 0.1");
		Assert.True(egg2.dead);
	}

	// One frame with two fingers held: finger 0 at (x0, y0), finger 1 at (x1, y1), in screen pixels with y up.
	private static void Fingers(TouchPhase phase, float x0, float y0, float x1, float y1)
	{
		Touch[] touches =
		{
			new Touch { fingerId = 0, position = new Vector2(x0, y0), phase = phase },
			new Touch { fingerId = 1, position = new Vector2(x1, y1), phase = phase }
		};
		Engine.Frame(touches, new KeyCode[0], new KeyCode[0]);
	}

	private static string Labels()
	{
		return string.Join("\n", GUI.Controls.Where(c => c.kind == "label").Select(c => c.text));
	}

	[Fact]
	public void EachHalfMovesItsOwnEggAndAFingerOutOfBoundsWarns()
	{
		GameRun game = OpenMultiplayer();
		StartRound(game);
		foreach (Enemy e in Enemies())
			UnityEngine.Object.Destroy(e.gameObject);
		PlayerEgg egg1 = Egg(0);
		PlayerEgg egg2 = Egg(1);
		Vector3 start1 = egg1.transform.position;
		Vector3 start2 = egg2.transform.position;
		// A finger starting between the halves belongs to neither player.
		game.Run("drag 300 1000 600 1000");
		Assert.Equal(start1, egg1.transform.position);
		Assert.Equal(start2, egg2.transform.position);

		// Finger 0 goes down in the bottom half, finger 1 in the top half; each moves only its egg.
		Fingers(TouchPhase.Began, 300, 300, 1200, 1800);
		Fingers(TouchPhase.Moved, 500, 300, 1000, 1800);
		Assert.Equal(start1.x + 2, egg1.transform.position.x, 2);
		Assert.Equal(start2.x - 2, egg2.transform.position.x, 2);
		Assert.DoesNotContain("OUT OF BOUNDS", Labels());
		// Both fingers cross into the middle band: out of bounds, the eggs stay and both players are warned.
		Fingers(TouchPhase.Moved, 700, 1000, 800, 1050);
		Assert.Equal(start1.x + 2, egg1.transform.position.x, 2);
		Assert.Equal(start2.x - 2, egg2.transform.position.x, 2);
		Assert.Contains("PLAYER 1 YOUR FINGER IS OUT OF BOUNDS!", Labels());
		Assert.Contains("PLAYER 2 YOUR FINGER IS OUT OF BOUNDS!", Labels());
		Fingers(TouchPhase.Ended, 700, 1000, 800, 1050);
		Assert.DoesNotContain("OUT OF BOUNDS", Labels());
	}

	[Fact]
	public void PauseFreezesPlayAndSetsEachPlayersSavedSensitivity()
	{
		GameRun game = OpenMultiplayer();
		StartRound(game);
		foreach (Enemy e in Enemies())
			UnityEngine.Object.Destroy(e.gameObject);
		PlayerEgg egg1 = Egg(0);
		PlayerEgg egg2 = Egg(1);
		Press(game, "PauseButton");
		Assert.True(GameData.Instance.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		string shown = game.Run("screen");
		Assert.Contains("-PAUSED-", shown);
		// Player 1's row is drawn first, then player 2's, turned to face the top.
		Press(game, "label \"+\"", 0);
		Press(game, "label \"-\"", 1);
		shown = game.Run("screen");
		Assert.Contains("Control Sensitivity: / 1.1", shown);
		Assert.Contains("Control Sensitivity: / 0.9", shown);
		Vector3 start1 = egg1.transform.position;
		game.Run("drag 300 1800 500 1800");
		Assert.Equal(start1, egg1.transform.position);

		Press(game, "PauseButton");
		Assert.False(GameData.Instance.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
		Vector3 start2 = egg2.transform.position;
		game.Run("drag 300 1800 500 1800", "drag 1200 300 1000 300");
		Assert.Equal(start1.x + 2.2f, egg1.transform.position.x, 2);
		Assert.Equal(start2.x - 1.8f, egg2.transform.position.x, 2);

		new GameRun(dataDir: game.DataDir);
		Assert.Equal(1.1f, GameData.Instance.sensitivity1, 3);
		Assert.Equal(0.9f, GameData.Instance.sensitivity2, 3);
	}
}
