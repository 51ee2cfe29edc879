/*
 * Drives the game through GameRun with host commands (wait, press, drag, tap, screen) and checks
 * the printed screen listing, the shared GameData.Instance and scene objects found by type. A
 * press number means whichever button has that number on the screen now up, so press 1 pauses in
 * play but starts over on the game-over panel. The helpers change the live objects directly, so
 * they need the Game scene already started.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Classic and Rush games, then the rules they rest on. Enemy, bomb and nest spots are random, so the
// tests read them at run time or move the objects themselves. Enemies stand still for their
// first second (until EndAnimation), so every test that puts an egg near one finishes within it.
public class GameTests
{
	// The Game scene with nothing picked yet, opened directly after Bootstrap has signed in.
	private static GameRun OpenGame()
	{
		GameRun game = new GameRun();
		// The one-second wait lets Bootstrap finish signing in before Game replaces it; the short
		// wait after loading lets the scene's objects start, so Find can see the egg and camera.
		game.Run("wait 1");
		Application.LoadLevel("Game");
		game.Run("wait 0.1");
		return game;
	}

	private static int Count(string name)
	{
		// Friends are Enemy components too, told apart only by their GameObject name, so an object
		// counts only when its name equals the argument exactly.
		return (Object.FindObjectsOfType(typeof(Enemy)) as Enemy[]).Count(e => e.gameObject.name == name);
	}

	// The nest is moved under the egg: the next physics step grabs it.
	private static void Grab(GameRun game)
	{
		game.Find<GameCamera>().nest.transform.position = game.Find<PlayerEgg>().transform.position;
		game.Run("wait 0.1");
	}

	// A fresh copy of a prefab, put at an offset from the egg once its Start has placed it.
	private static T Spawn<T>(GameRun game, T prefab, float dx, float dy) where T : Component
	{
		T made = (T)Object.Instantiate(prefab);
		// A position set before this wait would be undone when Start places the object itself.
		game.Run("wait 0.04");
		made.transform.position = game.Find<PlayerEgg>().transform.position + new Vector3(dx, dy, 0);
		return made;
	}

	// Drags the egg onto an enemy. The nest, at a random spot, is put out first so that the way
	// there cannot grab it again.
	private static void DieOnAnEnemy(GameRun game)
	{
		game.Find<GameCamera>().nest.Disable();
		Enemy target = (Object.FindObjectsOfType(typeof(Enemy)) as Enemy[]).First(e => e.gameObject.name == "Enemy");
		// Center gives screen pixels counted from the top, the form drag takes; the 1.2 s wait
		// lets the death run on to game over.
		game.Run("drag " + GameRun.Center(game.Find<PlayerEgg>().gameObject) + " " + GameRun.Center(target.gameObject) + " 5", "wait 1.2");
		Assert.True(GameData.Instance.gameOver);
	}

	[Fact]
	public void ClassicGameIsPickedAtTheLeftNestAndEndsOnAnEnemy()
	{
		GameRun game = new GameRun();
		string shown = game.Run("wait 1", "screen", "press 8", "screen");
		Assert.Contains("scene: Game", shown);
		Assert.Contains("HIGH SCORE: N/A", shown);
		// Press 1 opens the pause panel, where 2 and 1 step the sensitivity up and down by 0.1 and
		// 3 closes it.
		shown = game.Run("press 1", "screen");
		Assert.Contains("-PAUSED-", shown);
		shown = game.Run("press 2", "screen");
		Assert.Contains("Control Sensitivity: / 1.1", shown);
		shown = game.Run("press 1", "screen");
		Assert.Contains("Control Sensitivity: / 1.0", shown);
		shown = game.Run("press 3", "screen");
		Assert.DoesNotContain("-PAUSED-", shown);

		// Dragging the egg up and left onto a nest picks Classic and counts as the first grab, so
		// SCORE is 1 and the second nest is gone.
		shown = game.Run("drag 900 1900 650 1300 20", "screen");
		Assert.Equal(GameType.Classic, GameData.Instance.gameType);
		Assert.Contains("SCORE: 1", shown);
		Assert.Contains("HIGH SCORE: 0", shown);
		Assert.DoesNotContain("Nest2", game.Run("objects"));
		DieOnAnEnemy(game);
		shown = game.Run("screen");
		Assert.Contains("YOU / ARE", shown);
		Assert.Contains("deadImage", shown);
		Assert.Contains("TOP SCORE", shown);
		// The top score is shown on its own indented line; 1 beats the empty N/A, so the record
		// marker is shown.
		Assert.Contains("\n  1\n", shown);
		Assert.True(game.Find<GameCamera>().record.activeSelf);
		Assert.Contains("Play Games best scores: YOUR_CLASSIC_LEADERBOARD_ID = 1", game.Run("press 3"));

		shown = game.Run("press 1", "screen");
		Assert.Contains("SCORE: 0", shown);
		Assert.Contains("HIGH SCORE: N/A", shown);
		Assert.False(game.Find<GameCamera>().record.activeSelf);

		game.Run("drag 900 1900 650 1300 20");
		DieOnAnEnemy(game);
		shown = game.Run("screen");
		// The second game also ends at 1, which only ties the top score, so it stays 1 and no
		// record marker is shown.
		Assert.Contains("\n  1\n", shown);
		Assert.False(game.Find<GameCamera>().record.activeSelf);
		Assert.Contains("scene: MainMenu", game.Run("press 2"));
	}

	[Fact]
	public void RushGameIsPickedAtTheRightNestAndEndsWhenTheClockRunsOut()
	{
		GameRun game = new GameRun();
		game.Run("wait 1", "screen", "press 8");
		string shown = game.Run("drag 500 1900 750 1300 20", "screen");
		Assert.Equal(GameType.Rush, GameData.Instance.gameType);
		Assert.Contains("SCORE: 1", shown);
		float start = GameData.Instance.timeLeft;
		// The clock has already run during the drag, hence a range; N1 formats with the current
		// culture, as the screen listing does.
		Assert.InRange(start, 29f, 30f);
		Assert.Contains("\n  " + start.ToString("N1") + "\n", shown);
		shown = game.Run("wait 0.5", "screen");
		Assert.Equal(start - 0.5f, GameData.Instance.timeLeft, 2);
		Assert.Contains("\n  " + GameData.Instance.timeLeft.ToString("N1") + "\n", shown);

		// Living through the rest of the 30 seconds among moving enemies is down to chance.
		GameData.Instance.timeLeft = 0.3f;
		// With 0.3 s left and 0.5 s waited, the clock stops at 0 rather than going negative, time
		// freezes and the time-up image stands in for the death text.
		shown = game.Run("wait 0.5", "screen");
		Assert.True(GameData.Instance.gameOver);
		Assert.Equal(0f, GameData.Instance.timeLeft);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("timeImage", shown);
		Assert.DoesNotContain("YOU / ARE", shown);
		Assert.Contains("TOP SCORE", shown);
		Assert.Contains("-PLAY AGAIN-", shown);
		Assert.Equal(1, GameData.Instance.topScoreRush);
		Assert.True(game.Find<GameCamera>().record.activeSelf);
	}

	// A spot drawn in hundredths of a unit: off the whole-unit steps in x or y, where not clamped.
	private static bool Drawn(Vector3 p)
	{
		// The offsets keep each sum positive across the tested ranges, which matters because C#'s
		// % keeps the sign of its left side. For x = 1.37 the sum is 9.05 and fx is 0.05, off a
		// step; for x = 2.32 it is about 10, so fx falls near 0 or near 1, where the 0.005 margins
		// absorb float error.
		float fx = (p.x + 7.68f) % 1, fy = (p.y + 10.24f) % 1;
		// A spot at |x| of 4.49 or more, or with y outside -7.49 to 6.49, is treated as clamped
		// and counts only through the other axis.
		return (System.Math.Abs(p.x) < 4.49f && fx > 0.005f && fx < 0.995f) || (p.y > -7.49f && p.y < 6.49f && fy > 0.005f && fy < 0.995f);
	}

	[Fact]
	public void NestGrabsSpawnTwoEnemiesAFriendEveryFifthAndABombEveryTenth()
	{
		GameRun game = OpenGame();
		PlayerEgg egg = game.Find<PlayerEgg>();
		Grab(game);
		Vector3 nestAt = game.Find<GameCamera>().nest.transform.position;
		Assert.Equal(GameType.Classic, GameData.Instance.gameType);
		Assert.False(game.Find<GameCamera>().nest2.collider2D.enabled);
		Assert.True(Vector2.Distance(game.Find<GameCamera>().nest.transform.position, egg.transform.position) >= 3);
		Assert.Equal(2, Count("Enemy"));
		Assert.Equal(0, Count("Friend"));

		// With nestsGrabbed set to 4 the next grab is the fifth: it adds one enemy and the first
		// friend, but no bomb.
		GameData.Instance.nestsGrabbed = 4;
		Grab(game);
		Assert.Equal(3, Count("Enemy"));
		Assert.Equal(1, Count("Friend"));
		Assert.Empty(Object.FindObjectsOfType(typeof(Bomb)));

		// The tenth grab adds a friend and a bomb and no enemy.
		GameData.Instance.nestsGrabbed = 9;
		Grab(game);
		Assert.Equal(3, Count("Enemy"));
		Assert.Equal(2, Count("Friend"));
		Assert.Single(Object.FindObjectsOfType(typeof(Bomb)));
		Assert.Equal(1, GameData.Instance.gamesPlayed);

		// The eleventh grab adds an enemy. Score is 4, one per Grab call, because writing
		// nestsGrabbed directly never changed it.
		Grab(game);
		Assert.Equal(4, Count("Enemy"));
		Assert.Equal(2, Count("Friend"));
		Assert.Equal(11, GameData.Instance.nestsGrabbed);
		Assert.Equal(4, egg.score);

		// Nests and bombs land anywhere on the field, not on a grid of whole units.
		Assert.True(Drawn(nestAt) || Drawn(game.Find<GameCamera>().nest.transform.position));
		for (int i = 0; i < 4; i++)
			Object.Instantiate(egg.bombPrefab);
		game.Run("wait 0.04");
		Assert.Contains(Object.FindObjectsOfType(typeof(Bomb)), b => Drawn(((Bomb)b).transform.position));
	}

	[Fact]
	public void BombPickupsStopAtFive()
	{
		GameRun game = OpenGame();
		PlayerEgg egg = game.Find<PlayerEgg>();
		// At 4 the first pickup reaches the cap of 5; the second leaves 5 but still consumes the
		// bomb, which then compares equal to null once destroyed.
		egg.bombs = 4;
		for (int i = 0; i < 2; i++)
		{
			Bomb bomb = Spawn(game, egg.bombPrefab, 0, 0);
			game.Run("wait 0.1");
			Assert.Equal(5, egg.bombs);
			Assert.True(bomb == null);
		}
		Assert.Equal(5, GUI.Controls.Count(c => c.texture == "bombImage"));
	}

	[Fact]
	public void DoubleTapBlastNeedsABombAndTwoQuickTapsAndKillsWhatItCovers()
	{
		GameRun game = OpenGame();
		// OpenGame picks no mode; Classic gives no time bonus, which the timeLeft check below
		// relies on.
		GameData.Instance.gameType = GameType.Classic;
		PlayerEgg egg = game.Find<PlayerEgg>();
		string tap = "tap " + GameRun.Center(egg.gameObject);

		game.Run(tap, tap);
		Assert.False(egg.bombCollider.collider2D.enabled);
		// A tap arms the bomb for half a second, so the bomb comes after that.
		game.Run("wait 0.6");
		egg.bombs = 1;
		// With a bomb held, taps 0.2 s apart still do not blast, and the bomb is kept.
		game.Run(tap, "wait 0.2", tap);
		Assert.False(egg.bombCollider.collider2D.enabled);
		Assert.Equal(1, egg.bombs);

		game.Run("wait 0.3");
		Enemy far = (Enemy)Object.Instantiate(egg.enemyPrefab);
		Enemy right = Spawn(game, egg.enemyPrefab, 1.5f, 0);
		Enemy left = Spawn(game, egg.enemyPrefab, -1.5f, 0);
		Enemy friend = Spawn(game, egg.friendPrefab, 0, 1.5f);
		game.Run(tap, tap);
		Assert.True(egg.bombCollider.collider2D.enabled);
		Assert.Equal(0, egg.bombs);
		// The blast uses the bomb and shuts off the colliders of the two enemies and the friend it
		// covers; the unmoved far enemy keeps its collider, and hitting a friend neither kills the
		// egg nor moves the Classic clock.
		Assert.Equal(2, GameData.Instance.enemiesHit);
		Assert.Equal(1, GameData.Instance.friendsHit);
		Assert.False(right.collider2D.enabled || left.collider2D.enabled || friend.collider2D.enabled);
		Assert.True(far.collider2D.enabled);
		Assert.Equal(30f, GameData.Instance.timeLeft);
		Assert.False(egg.dead);
		game.Run("wait 0.6");
		Assert.False(egg.bombCollider.collider2D.enabled);
	}

	[Fact]
	public void RushHitEnemiesAndGrabbedFriendsAddTwoSecondsEach()
	{
		GameRun game = OpenGame();
		GameData.Instance.gameType = GameType.Rush;
		PlayerEgg egg = game.Find<PlayerEgg>();
		egg.bombs = 1;
		string tap = "tap " + GameRun.Center(egg.gameObject);
		Spawn(game, egg.enemyPrefab, 1.5f, 0);
		Spawn(game, egg.enemyPrefab, -1.5f, 0);
		Spawn(game, egg.friendPrefab, 0, 1.5f);
		Enemy friend = Spawn(game, egg.friendPrefab, 0, -4f);
		// The clock falls by exactly the time that passes, so their sum moves only by bonuses.
		float clock = GameData.Instance.timeLeft + Time.time;
		game.Run(tap, tap);
		Assert.Equal(2, GameData.Instance.enemiesHit);
		Assert.Equal(1, GameData.Instance.friendsHit);
		// Two enemies hit at 2 s each: the sum grows by 4.
		Assert.Equal(clock + 4f, GameData.Instance.timeLeft + Time.time, 2);

		friend.transform.position = egg.transform.position;
		game.Run("wait 0.1");
		// Grabbing the friend destroys it, scores a point and adds 2 s more, 6 in all.
		Assert.True(friend == null);
		Assert.Equal(1, egg.score);
		Assert.Equal(clock + 6f, GameData.Instance.timeLeft + Time.time, 2);
	}

	[Fact]
	public void UpdateScoreAddsCappedPointsAndKeepsEachModesRecordOnItsLeaderboard()
	{
		GameRun game = new GameRun();
		game.Run("wait 1");
		GameData data = GameData.Instance;
		// 9990 plus 7 gives 9997; 6 more would reach 10003 and is capped at 9999.
		data.spendingPoints = 9990;
		data.topScore = 5;
		data.topScoreRush = 3;

		data.gameType = GameType.Classic;
		data.UpdateScore(7);
		Assert.Equal(9997, data.spendingPoints);
		Assert.Equal(7, data.topScore);
		// 7 beats the Classic best of 5, so it becomes the top score, is marked a record, is set
		// as scoreSaved and is written to PlayerPrefs.
		Assert.True(data.newRecord);
		Assert.Equal(7, data.scoreSaved);
		Assert.Equal(7, PlayerPrefs.GetInt("topScore"));

		data.newRecord = false;
		data.UpdateScore(6);
		Assert.Equal(9999, data.spendingPoints);
		Assert.Equal(7, data.topScore);
		Assert.False(data.newRecord);

		data.gameType = GameType.Rush;
		// Rush compares 5 only against its own best of 3 and leaves the Classic best alone.
		data.UpdateScore(5);
		Assert.Equal(5, data.topScoreRush);
		Assert.Equal(7, data.topScore);
		Assert.True(data.newRecord);
		Assert.Equal(5, data.scoreSavedRush);

		data.spendingPoints = 100;
		foreach (GameType other in new[] { GameType.Multiplayer, GameType.None })
		{
			data.newRecord = false;
			data.gameType = other;
			data.UpdateScore(50);
			Assert.Equal(100, data.spendingPoints);
			Assert.Equal(7, data.topScore);
			Assert.Equal(5, data.topScoreRush);
			Assert.False(data.newRecord);
		}
		SocialHandler.ShowLeaderboards();
		Assert.Contains("Play Games best scores: YOUR_CLASSIC_LEADERBOARD_ID = 7, YOUR_RUSH_LEADERBOARD_ID = 5\n", game.Output.ToString());
	}

	[Fact]
	public void PauseFreezesTheRushClock()
	{
		GameRun game = OpenGame();
		GameData.Instance.gameType = GameType.Rush;
		game.Run("wait 0.2", "screen", "press 1");
		Assert.True(GameData.Instance.paused);
		float frozen = GameData.Instance.timeLeft;
		string shown = game.Run("wait 1", "screen");
		Assert.Equal(frozen, GameData.Instance.timeLeft);
		Assert.Contains("-PAUSED-", shown);
		game.Run("press 3", "wait 0.5");
		Assert.False(GameData.Instance.paused);
		// Resumed, the clock falls by at least the 0.5 s waited; the range allows up to 0.3 s
		// more.
		Assert.InRange(GameData.Instance.timeLeft, frozen - 0.8f, frozen - 0.5f);
	}
}
