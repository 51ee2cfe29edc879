// The scenes, built in code as Unity's scene files would hold them: only the objects and fields
// that their scripts use. Art and sounds are not shipped, so sprites and textures are blank
// placeholders named after what they show, and each sound is a silent clip of a tenth of a second.
using UnityEngine;

/// <summary>
/// Builds each scene in code. Engine.Scenes maps a scene name to the method that creates its
/// objects when that scene loads.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// "Bootstrap" is the scene Host starts with when no name is given.
		Engine.Scenes["Bootstrap"] = Bootstrap;
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["Game"] = Game;
		Engine.Scenes["Multiplayer"] = Multiplayer;
		Engine.Scenes["Customize"] = Customize;
		Engine.Scenes["Extras"] = Extras;
		Engine.Scenes["Store"] = Store;
		Engine.Scenes["APDemo"] = APDemo;
	}

	/// <summary>
	/// Every object is placed at z 0, and a null parent leaves it at the top level.
	/// </summary>
	private static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The sprite shares the object's name, so the objects listing can show it.
	/// </summary>
	private static GameObject Sprite(string name, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return go;
	}

	/// <summary>
	/// Width and height are in world units.
	/// </summary>
	private static Collider2D Box(GameObject go, float width, float height)
	{
		Collider2D col = go.AddComponent<Collider2D>();
		col.size = new Vector2(width, height);
		return col;
	}

	private static Texture2D Texture(string name)
	{
		return new Texture2D { name = name };
	}

	/// <summary>
	/// Each call adds a separate AudioSource with its own clip. Music passes loop, and effects do
	/// not.
	/// </summary>
	private static AudioSource Sound(GameObject go, bool loop = false)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.loop = loop;
		source.clip = new AudioClip { name = "sound", length = 0.1f };
		return source;
	}

	/// <summary>
	/// A Renderer is added next to the ParticleSystem.
	/// </summary>
	private static ParticleSystem Particles(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<Renderer>();
		return go.AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// Creates the AndroidProtector set to GooglePlay, the ad, purchase, social, theme and music
	/// handlers, and a BootstrapCamera.
	/// </summary>
	private static void Bootstrap()
	{
		Make("AndroidProtector").AddComponent<AndroidProtector>().store = APAndroidStore.GooglePlay;
		Make("AdHandler").AddComponent<AdHandler>();
		Make("PurchaseHandler").AddComponent<PurchaseHandler>();
		Make("SocialHandler").AddComponent<SocialHandler>();
		Make("ThemeHandler").AddComponent<ThemeHandler>();
		GameObject music = Make("MusicHandler");
		MusicHandler handler = music.AddComponent<MusicHandler>();
		// Both looping music tracks sit on the one MusicHandler object.
		handler.mainMusic = Sound(music, true);
		handler.customizeMusic = Sound(music, true);
		Make("Main Camera").AddComponent<BootstrapCamera>();
	}

	private static void MainMenu()
	{
		GameObject bg = Sprite("Background");
		GameObject fg = Sprite("Foreground");
		GameObject title = Sprite("Title", 0, 6);
		GameObject instructions = Sprite("Instructions");
		TouchHandler touch = Make("TouchHandler").AddComponent<TouchHandler>();
		// The menu's nest is flagged mainMenu, unlike the nests in the play scenes.
		Nest nest = MakeNest("Nest", 0, 3.5f);
		nest.mainMenu = true;
		// A null name gives the menu egg no bomb collider.
		PlayerEgg egg = MakePlayer(0, -1, touch, null);
		egg.nest = nest;

		GameObject camera = Make("Main Camera");
		MenuCamera menu = camera.AddComponent<MenuCamera>();
		menu.buttonImage = Texture("buttonImage");
		menu.shadeImg = Texture("shadeImg");
		menu.font = new Font();
		menu.instructions = instructions;
		menu.title = title;
		menu.playerEgg = egg.gameObject;
		menu.fg = fg;
		menu.bg = bg;
		menu.menuSkin = new GUISkin();
		menu.clickSound = Sound(camera);
		menu.confirmSound = Sound(camera);
		menu.backSound = Sound(camera);
	}

	private static void Game()
	{
		GameObject bg = Sprite("Background");
		GameObject fg = Sprite("Foreground");
		GameObject record = Sprite("Record", 0, 2);
		GameObject classicTitle = Sprite("ClassicTitle", -2.5f, 5.5f);
		GameObject rushTitle = Sprite("RushTitle", 2.5f, 5.5f);
		TouchHandler touch = Make("TouchHandler").AddComponent<TouchHandler>();
		// Two nests at x -2.5 and 2.5, under the classic and rush titles.
		Nest nest = MakeNest("Nest", -2.5f, 4);
		Nest nest2 = MakeNest("Nest2", 2.5f, 4);
		Bumpers();
		PlayerEgg player = MakePlayer(0, -2, touch, "BombCollider1");
		player.nest = nest;
		player.nest2 = nest2;
		// Prefabs run after the nests are assigned and before the camera is built.
		Prefabs(player);

		GameObject camera = Make("Main Camera");
		GameCamera game = camera.AddComponent<GameCamera>();
		game.nest = nest;
		game.nest2 = nest2;
		game.player1 = player;
		game.deadImage = Texture("deadImage");
		game.buttonImage = Texture("buttonImage");
		// The camera shares the player's bomb texture and dialog skin objects instead of making
		// its own.
		game.bombImage = player.bombImage;
		game.timeImage = Texture("timeImage");
		game.font = new Font();
		game.dialogSkin = player.dialogSkin;
		game.record = record;
		game.classicTitle = classicTitle;
		game.rushTitle = rushTitle;
		game.fg = fg;
		game.bg = bg;
		game.confirmSound = Sound(camera);
		game.clickSound = Sound(camera);
	}

	private static void Multiplayer()
	{
		GameObject bg = Sprite("Background");
		GameObject fg = Sprite("Foreground");
		GameObject instructions = Sprite("MultiplayerInstructions");
		// One skin is shared by the timer, both players and the camera. It replaces the skin
		// MakePlayer gave each player.
		GUISkin skin = new GUISkin();
		GameObject timer = Make("Timer");
		timer.AddComponent<TimerUI>().dialogSkin = skin;
		TouchHandler touch = Make("TouchHandler").AddComponent<TouchHandler>();
		touch.multiPlayer = true;
		// The red bar sits just above the centre nest and the blue bar just below.
		touch.redBar = Sprite("RedBar", 0, 0.75f);
		touch.blueBar = Sprite("BlueBar", 0, -0.75f);
		Nest nest = MakeNest("Nest", 0, 0);
		Bumpers();
		// The players start at opposite ends (y -5 and 5), each with its own bomb collider name.
		// Only player2's playerNum is set, to 1.
		PlayerEgg player1 = MakePlayer(0, -5, touch, "BombCollider1");
		PlayerEgg player2 = MakePlayer(0, 5, touch, "BombCollider2");
		player2.playerNum = 1;
		foreach (PlayerEgg p in new[] { player1, player2 })
		{
			p.multiplayer = true;
			p.nest = nest;
			p.dialogSkin = skin;
			// Each player gets its own prefab set, including a separate TimeBonus asset.
			Prefabs(p);
		}
		// Each player points at the other.
		player1.opponent = player2;
		player2.opponent = player1;

		GameObject camera = Make("Main Camera");
		MultiplayerCamera mp = camera.AddComponent<MultiplayerCamera>();
		mp.nest = nest;
		mp.player1 = player1;
		mp.player2 = player2;
		mp.deadImage = Texture("deadImage");
		mp.buttonImage = Texture("buttonImage");
		mp.shadeImg = Texture("shadeImg");
		mp.rulesImg = Texture("rulesImg");
		mp.winTexture = Texture("winTexture");
		mp.loseTexture = Texture("loseTexture");
		mp.drawTexture = Texture("drawTexture");
		mp.eggBomberText = Texture("eggBomberText");
		mp.lastEggText = Texture("lastEggText");
		mp.topScoreText = Texture("topScoreText");
		mp.friendlyGrabText = Texture("friendlyGrabText");
		mp.font = new Font();
		mp.dialogSkin = skin;
		mp.fg = fg;
		mp.bg = bg;
		mp.timer = timer;
		mp.instructions = instructions;
		mp.confirmSound = Sound(camera);
		mp.clickSound = Sound(camera);
		mp.backSound = Sound(camera);
	}

	/// <summary>
	/// This scene has no TouchHandler or player. All four preview sprites sit at (0, 2), one on top
	/// of another.
	/// </summary>
	private static void Customize()
	{
		GameObject camera = Make("Main Camera");
		CustomCamera custom = camera.AddComponent<CustomCamera>();
		custom.dialogSkin = new GUISkin();
		custom.shadow = Texture("shadow");
		custom.mysteryItem = Texture("mysteryItem");
		custom.check = Texture("check");
		custom.dialogImg = Texture("dialogImg");
		custom.dialog2Img = Texture("dialog2Img");
		custom.shadeImg = Texture("shadeImg");
		custom.goldItem = Texture("goldItem");
		custom.blackItem = Texture("blackItem");
		custom.eggSprite = Sprite("EggPreview", 0, 2);
		custom.hairSprite = Sprite("HairPreview", 0, 2);
		custom.eyeSprite = Sprite("EyePreview", 0, 2);
		custom.mouthSprite = Sprite("MouthPreview", 0, 2);
		custom.clickSound = Sound(camera);
		custom.confirmSound = Sound(camera);
		custom.backSound = Sound(camera);
		custom.buySound = Sound(camera);
		custom.fg = Sprite("Foreground");
		custom.bg = Sprite("Background");
	}

	private static void Extras()
	{
		GameObject camera = Make("Main Camera");
		ExtrasCamera extras = camera.AddComponent<ExtrasCamera>();
		extras.dialogSkin = new GUISkin();
		extras.backSound = Sound(camera);
		extras.clickSound = Sound(camera);
		extras.buySound = Sound(camera);
		extras.upArrow = Texture("upArrow");
		extras.downArrow = Texture("downArrow");
		extras.dialogImg = Texture("dialogImg");
		extras.shadeImg = Texture("shadeImg");
		extras.creditImg = Texture("creditImg");
		extras.link1Img = Texture("link1Img");
		extras.link2Img = Texture("link2Img");
		extras.link3Img = Texture("link3Img");
		extras.fg = Sprite("Foreground");
		extras.bg = Sprite("Background");
		extras.font = new Font();
	}

	private static void Store()
	{
		GameObject camera = Make("Main Camera");
		StoreCamera store = camera.AddComponent<StoreCamera>();
		store.dialogSkin = new GUISkin();
		store.backSound = Sound(camera);
		store.clickSound = Sound(camera);
		store.buySound = Sound(camera);
		store.upArrow = Texture("upArrow");
		store.downArrow = Texture("downArrow");
		store.dialogImg = Texture("dialogImg");
		store.shadeImg = Texture("shadeImg");
		store.goldImg = Texture("goldImg");
		store.blackImg = Texture("blackImg");
		store.themeImg = Texture("themeImg");
		store.fg = Sprite("Foreground");
		store.bg = Sprite("Background");
		store.font = new Font();
	}

	/// <summary>
	/// Three GUIText objects feed the demo. PrintScreen shows their text as "guitext" lines.
	/// </summary>
	private static void APDemo()
	{
		Make("AndroidProtector").AddComponent<AndroidProtector>().store = APAndroidStore.GooglePlay;
		APDemo demo = Make("APDemo").AddComponent<APDemo>();
		demo.bundleText = Make("BundleText").AddComponent<GUIText>();
		demo.storeText = Make("StoreText").AddComponent<GUIText>();
		demo.installerText = Make("InstallerText").AddComponent<GUIText>();
	}

	private static Nest MakeNest(string name, float x, float y)
	{
		// Square box 1.5 units on a side.
		GameObject go = Sprite(name, x, y);
		Box(go, 1.5f, 1.5f);
		return go.AddComponent<Nest>();
	}

	// The field's edges: BumperVertical above and below turn an enemy's y speed, BumperHorizontal
	// left and right its x speed.
	private static void Bumpers()
	{
		// 15.36 and 20.48 are twice the 7.68 and 10.24 that Nest.RandomizeLocation subtracts when
		// it picks spots.
		Box(Make("BumperVertical", 0, 9), 15.36f, 0.5f);
		Box(Make("BumperVertical", 0, -9), 15.36f, 0.5f);
		Box(Make("BumperHorizontal", -6.3f, 0), 0.5f, 20.48f);
		Box(Make("BumperHorizontal", 6.3f, 0), 0.5f, 20.48f);
	}

	private static PlayerEgg MakePlayer(float x, float y, TouchHandler touch, string bombColliderName)
	{
		// The egg, eyes, mouth, hair and shadow are children created at the player's position, on
		// a 1 by 1 box.
		GameObject go = Make("Player", x, y);
		Box(go, 1, 1);
		PlayerEgg player = go.AddComponent<PlayerEgg>();
		player.egg = Sprite("Egg", x, y, go.transform);
		player.egg.AddComponent<Animator>();
		player.eyes = Sprite("Eyes", x, y, go.transform);
		player.mouth = Sprite("Mouth", x, y, go.transform);
		player.hair = Sprite("Hair", x, y, go.transform);
		player.shadow = Sprite("Shadow", x, y, go.transform);
		// The bomb collider is a 4 by 4 box at the origin, not parented to the player. With a null
		// name it is not created, and bombCollider stays unset.
		if (bombColliderName != null)
			Box(player.bombCollider = Make(bombColliderName), 4, 4);
		// The PlusOne sprite is not parented to the player.
		player.one = Sprite("PlusOne");
		// These four sprites are bare assets with no object of their own, for the scripts to swap
		// in.
		player.attackMouth = new Sprite { name = "attackMouth" };
		player.attackEyes = new Sprite { name = "attackEyes" };
		player.angelEgg = new Sprite { name = "angelEgg" };
		player.angelHair = new Sprite { name = "angelHair" };
		player.explosion = Particles("Explosion");
		player.explosion.gameObject.AddComponent<Explosion>();
		player.flare = Particles("Flare");
		player.deathSound = Sound(go);
		player.scoreSound = Sound(go);
		player.pickupSound = Sound(go);
		player.gameOverSound = Sound(go);
		player.attack1Sound = Sound(go);
		player.attack2Sound = Sound(go);
		player.confirmSound = Sound(go);
		player.angelSound = Sound(go);
		player.bombImage = Texture("bombImage");
		player.touchHandler = touch;
		player.dialogSkin = new GUISkin();
		return player;
	}

	private static void Prefabs(PlayerEgg player)
	{
		// The one TimeBonus asset is shared by this player's enemy and friend prefabs.
		TimeBonus bonus = Engine.Asset(() => Sprite("TimeBonus")).AddComponent<TimeBonus>();
		player.bonusPrefab = bonus;
		player.enemyPrefab = MakeEnemy("Enemy", false, bonus);
		player.friendPrefab = MakeEnemy("Friend", true, bonus);
		GameObject bomb = Engine.Asset(() => Sprite("Bomb"));
		Box(bomb, 1, 1);
		player.bombPrefab = bomb.AddComponent<Bomb>();
	}

	// The spawn clip's end calls EndAnimation, one second after the enemy appears.
	private static Enemy MakeEnemy(string name, bool isFriend, TimeBonus bonus)
	{
		// The whole enemy is built inside the factory. Engine.Asset returns its GameObject, and
		// the Enemy component is taken from that.
		return Engine.Asset(() =>
		{
			GameObject go = Sprite(name);
			Box(go, 1, 1);
			go.AddComponent<Rigidbody2D>();
			Enemy enemy = go.AddComponent<Enemy>();
			// Enemies and friends come from the same builder. They differ only in isFriend and in
			// their names, such as "EnemyEgg" and "FriendEgg".
			enemy.isFriend = isFriend;
			enemy.bonusPrefab = bonus;
			enemy.anim = go.AddComponent<Animator>();
			enemy.anim.endEvent = "EndAnimation";
			enemy.anim.endTime = 1;
			enemy.egg = Sprite(name + "Egg", 0, 0, go.transform);
			enemy.egg.AddComponent<Animator>();
			enemy.shadow = Sprite("Shadow", 0, 0, go.transform);
			enemy.hair = Sprite("Hair", 0, 0, go.transform);
			enemy.eyes = Sprite("Eyes", 0, 0, go.transform);
			enemy.mouth = Sprite("Mouth", 0, 0, go.transform);
			enemy.deathSound = Sound(go);
			return go;
		}).GetComponent<Enemy>();
	}
}
