// Stands in for the Unity scene files: builds each scene's objects as the editor would have laid
// them out, named after the script fields they fill, with blank placeholders for art.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of each registered scene in code: Register maps scene names to builder
/// methods, and small helpers create, place, hide and tag objects so each builder can wire script
/// fields straight to the objects it makes.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One entry per character, giving four in the shop and in the game's character list, the first
	/// free and the rest priced 100, 250 and 500.
	/// </summary>
	public static readonly int[] CharacterPrices = { 0, 100, 250, 500 };

	public static void Register()
	{
		// The opening scene holds only the one object carrying OpenSceneAd.
		PlayerLoop.RegisterScene("AdScene", () => new GameObject("OpenSceneAd", typeof(OpenSceneAd)));
		PlayerLoop.RegisterScene("MainMenu", MainMenu);
		PlayerLoop.RegisterScene("PreGame", PreGame);
		PlayerLoop.RegisterScene("PreGameShop", PreGameShop);
		PlayerLoop.RegisterScene("MainGame", MainGame);
		PlayerLoop.RegisterScene("MainGameTutorial", MainGameTutorial);
	}

	static GameObject Node(string name, GameObject parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		// A null parent leaves the object at the scene root.
		if (parent) go.transform.SetParent(parent.transform);
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z = 0)
	{
		// Local position, so a child is placed relative to its parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		// Hidden objects and everything under them are skipped by Host.Active, so the show and
		// type commands ignore them until a script activates them.
		go.SetActive(false);
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
		=> Node(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static GameObject Canvas() => Node("Canvas", null, typeof(RectTransform));

	static GameObject Camera(GameObject parent, int audioSources)
	{
		// Camera.main looks for this tag; with size 8 on the default 720 by 1280 screen the view
		// spans 8 * 0.5625 = 4.5 units either side horizontally and 8 vertically.
		GameObject cam = Node("Main Camera", parent, typeof(Camera));
		cam.tag = "MainCamera";
		cam.GetComponent<Camera>().orthographicSize = 8;
		for (int i = 0; i < audioSources; i++) cam.AddComponent<AudioSource>();
		return At(cam, 0, 0, -10);
	}

	static GameObject Box(string name, GameObject parent, float x, float y, float width, float height, string tag)
	{
		// The collider is centred on the object, so a 12 by 0.6 box at local x 6 spans 0 to 12
		// along x.
		GameObject box = At(Node(name, parent, typeof(BoxCollider2D), typeof(SpriteRenderer)), x, y);
		box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		box.tag = tag;
		return box;
	}

	static GameObject Animated(string name, GameObject parent, params string[] clips)
	{
		GameObject go = Node(name, parent, typeof(Animation));
		Animation animation = go.GetComponent<Animation>();
		// Every clip lasts one second of game time, and the first name becomes the default clip,
		// so at least one name must be given.
		foreach (string clip in clips) animation.clipLengths[clip] = 1;
		animation.clip = clips[0];
		return go;
	}

	static void MainMenu()
	{
		var menu = new GameObject("MenuManager", typeof(MenuManager)).GetComponent<MenuManager>();
		menu.mCamObj = Camera(null, 2);
		GameObject canvas = Canvas();
		menu.score = Label("score", canvas);
		menu.coinsText = Label("coinsText", canvas);
		menu.playButton = Add<Button>("playButton", canvas);
		menu.removeAdButton = Add<Image>("removeAdButton", canvas).gameObject;
		GameObject options = Node("optionsRect", canvas, typeof(RectTransform));
		menu.optionsRect = (RectTransform)options.transform;
		menu.audioImage = Add<Image>("audioImage", options);
		menu.fxImage = Add<Image>("fxImage", options);
		menu.NameShow = Label("NameShow", options);
		// The name entry and leaderboard panels start hidden, so the type command finds no
		// InputField here until nameInput is shown.
		menu.nameInput = Inactive(Node("nameInput", canvas, typeof(RectTransform)));
		menu.nameInputText = Add<InputField>("nameInputText", menu.nameInput);
		menu.leaderBoard = Inactive(Node("leaderBoard", canvas, typeof(RectTransform)));
		menu.parentBoard = Node("parentBoard", menu.leaderBoard, typeof(RectTransform));
		menu.leaderLoadingText = Label("leaderLoadingText", menu.leaderBoard);
		// ScalePanel is given the same leaderboard object that MenuManager holds.
		canvas.AddComponent<ScalePanel>().leaderPanel = menu.leaderBoard;

		// A leaderboard row: rank (number or medal 1 to 3), highlight, name and score.
		GameObject row = Node("row", null, typeof(RectTransform), typeof(Image));
		GameObject rank = Node("rankInner", Node("rank", row, typeof(RectTransform)), typeof(RectTransform));
		Label("rankText", rank);
		for (int i = 1; i <= 3; i++) Inactive(Add<Image>("medal" + i, rank).gameObject);
		Add<Image>("highlight", row);
		Label("playerName", row);
		Label("playerScore", row);
		// The row is built outside the canvas; it is passed to PlayerLoop.KeepAsPrefab and what
		// that returns becomes listItems.
		menu.listItems = PlayerLoop.KeepAsPrefab(row);

		var logo = new GameObject("Logo", typeof(RectTransform), typeof(Image), typeof(LocalizeLogo)).GetComponent<LocalizeLogo>();
		logo.transform.SetParent(canvas.transform);
		// No art is loaded, so the two logos are blank sprites that differ only by name.
		logo.arImage = new Sprite { name = "logo_ar" };
		logo.enImage = new Sprite { name = "logo_en" };
	}

	static void PreGame()
	{
		var manager = new GameObject("CoinsAdsManager", typeof(CoinsAdsManager)).GetComponent<CoinsAdsManager>();
		GameObject canvas = Canvas();
		manager.coinsText = Label("coinsText", canvas);
		manager.playerTitle = Label("playerTitle", canvas);
		manager.scoreBoosterText = Label("scoreBoosterText", canvas);
		manager.coinBoosterText = Label("coinBoosterText", canvas);
		manager.distanceBoosterText = Label("distanceBoosterText", canvas);
		// Each objective row: its text, then the claim button whose icon sits two levels down.
		Text[] objectives = new Text[3];
		// Rows are numbered from 1, so the first is objective1 holding obj1Text and
		// claim1/iconFrame/icon.
		for (int i = 0; i < 3; i++)
		{
			GameObject objectiveRow = Node("objective" + (i + 1), canvas, typeof(RectTransform));
			objectives[i] = Label("obj" + (i + 1) + "Text", objectiveRow);
			Add<Image>("icon", Node("iconFrame", Node("claim" + (i + 1), objectiveRow, typeof(RectTransform)), typeof(RectTransform)));
		}
		manager.obj1Text = objectives[0];
		manager.obj2Text = objectives[1];
		manager.obj3Text = objectives[2];
		manager.messageBox = Inactive(Node("messageBox", canvas, typeof(RectTransform)));
		manager.info = Label("info", manager.messageBox);
		// The coin-claim box starts hidden, while the rewarded-ad prompt is shown from the start.
		manager.ClaimCoinMessageBox = Inactive(Label("ClaimCoinMessageBox", canvas, "Claim 15 coins, or 30 with an ad").gameObject);
		manager.EarnRewardText = Label("EarnRewardText", canvas, "Watch an ad for coins").gameObject;
	}

	static void PreGameShop()
	{
		var shop = new GameObject("ShopManager", typeof(ShopManager)).GetComponent<ShopManager>();
		GameObject canvas = Canvas();
		shop.coinsText = Label("coinsText", canvas);
		shop.messageBox = Inactive(Node("messageBox", canvas, typeof(RectTransform)));
		shop.infoText = Label("infoText", shop.messageBox);
		shop.EarnRewardText = Label("EarnRewardText", canvas, "Watch an ad for coins").gameObject;
		// The ad screen is built visible with its loading text.
		shop.adScreen = Label("adScreen", canvas, "Loading...").gameObject;
		// Each character: name, tinted image (1/0/0), price group and status (2), button with label (3).
		shop.charHolder = Node("charHolder", canvas, typeof(RectTransform));
		// One entry per price: character2 is labelled "Character 3" and its priceText reads "250".
		for (int i = 0; i < CharacterPrices.Length; i++)
		{
			GameObject item = Node("character" + i, shop.charHolder, typeof(RectTransform));
			Label("charName", item, "Character " + (i + 1));
			Add<Image>("charImage", Node("frame", Node("look", item, typeof(RectTransform)), typeof(RectTransform)));
			GameObject status = Node("status", item, typeof(RectTransform));
			GameObject price = Node("price", status, typeof(RectTransform));
			Add<Image>("coinIcon", price);
			Label("priceText", price, CharacterPrices[i].ToString());
			Label("statusText", status);
			Image button = Add<Image>("button", item);
			// A green tint, so Host.Show lists each button because it is not white.
			button.color = new Color32(90, 200, 90, 255);
			Label("buttonText", button.gameObject);
		}
	}

	/// <summary>
	/// The player with its controller (main or tutorial, whose fields share names), sprite, effects,
	/// the camera with the side walls and the pointer, and the line prefabs.
	/// </summary>
	static dynamic Player(Type controller)
	{
		// The controller sits beside a default 1 by 1 box collider and seven audio sources; the
		// result is dynamic so one set of field assignments fits both controllers, and a field
		// missing from one of them fails only when this runs.
		GameObject player = Node("Player", null, controller, typeof(BoxCollider2D));
		for (int i = 0; i < 7; i++) player.AddComponent<AudioSource>();
		dynamic script = player.GetComponent(controller);
		script.Sprite = Node("Sprite", player, typeof(SpriteRenderer));
		Node("Glow", script.Sprite, typeof(SpriteRenderer));
		// The camera is a child of the player, placed 4 units above it, and carries
		// ConstantPosition.
		GameObject cam = At(Camera(player, 0), 0, 4, -10);
		cam.AddComponent<ConstantPosition>();
		// A wall 1 wide centred 5 units from the camera has its inner edge at 4.5, the edge of the
		// view on the default screen; the local z of 10 offsets the camera's -10.
		At(Box("wallLeft", cam, 0, 0, 1, 40, "Untagged"), -5, 0, 10);
		At(Box("wallRight", cam, 0, 0, 1, 40, "Untagged"), 5, 0, 10);
		script.pointer = At(Node("pointer", cam, typeof(SpriteRenderer)), 0, 0, 10);
		Node("linePreview", script.pointer, typeof(LineRenderer));
		// These templates are made at the root, not under the player, and handed to
		// PlayerLoop.KeepAsPrefab.
		script.lineDraw = PlayerLoop.KeepAsPrefab(Node("line", null, typeof(LineRenderer), typeof(SelfDestroy)));
		script.node = PlayerLoop.KeepAsPrefab(Node("node", null, typeof(SpriteRenderer), typeof(SelfDestroy)));
		script.SplashOne = Animated("SplashOne", player, "Splash");
		script.endAnim = Node("endAnim", player, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		return script;
	}

	/// <summary>
	/// An obstacle: children 0 and 1 mark the gap's right and left edges, 2 either side of its centre,
	/// each holding an "Obs" block that reaches past the side wall; child 2 is a middle block that
	/// leaves a slot the player fits through on each side.
	/// </summary>
	static GameObject Obstacle(string name, Type cleanUp)
	{
		// Made at the root with two one-second clips, then given the cleanup script the caller
		// chose.
		GameObject obstacle = Animated(name, null, "MoveOne", "MoveTwo");
		obstacle.AddComponent(cleanUp);
		// The edge at x 2 holds a block from 2 to 14 and the left edge one from -14 to -2, while
		// the middle block spans -0.4 to 0.4; each slot between is 1.6 wide, wider than the
		// player's 1 by 1 collider.
		Box("block", At(Node("edgeRight", obstacle), 2, 0), 6, 0, 12, 0.6f, "Obs");
		Box("block", At(Node("edgeLeft", obstacle), -2, 0), -6, 0, 12, 0.6f, "Obs");
		Box("blockMiddle", obstacle, 0, 0, 0.8f, 0.6f, "Obs");
		return PlayerLoop.KeepAsPrefab(obstacle);
	}

	static GameObject Collectable(string name, string tag, float size)
	{
		GameObject coin = Box(name, null, 0, 0, size, size, tag);
		coin.AddComponent<SelfDestroy>();
		return PlayerLoop.KeepAsPrefab(coin);
	}

	static void MainGame()
	{
		// The dynamic result is converted to PlayerController at run time when this variable is
		// assigned.
		PlayerController run = Player(typeof(PlayerController));
		GameObject player = run.gameObject;
		// The characters, one shown; charMods tints each one's body.
		run.charMods = Node("Characters", run.Sprite);
		// One character0 to character3 object per price, each holding a body sprite.
		for (int i = 0; i < CharacterPrices.Length; i++)
			Node("body" + i, Node("character" + i, run.charMods), typeof(SpriteRenderer));
		run.explode = Node("explode", player, typeof(ParticleSystem), typeof(ConstantPosEx));
		run.miniPart = Node("miniPart", player, typeof(ParticleSystem), typeof(ConstantPosEx)).GetComponent<ParticleSystem>();

		GameObject canvas = Canvas();
		run.ScoreText = Label("ScoreText", canvas);
		run.coinText = Label("coinText", canvas);
		run.distanceText = Label("distanceText", canvas);
		run.Instructions = Label("Instructions", canvas, "Touch and hold a side of the screen to draw a line");
		run.InstructionsPC = Label("InstructionsPC", canvas, "Click and hold a side of the screen to draw a line");
		run.floatingScore = Label("floatingScore", canvas);
		// The floating score gets its own one-second FloatingScoreAnim clip as its default.
		Animation floating = run.floatingScore.gameObject.AddComponent<Animation>();
		floating.clipLengths["FloatingScoreAnim"] = 1;
		floating.clip = "FloatingScoreAnim";
		run.obj1Text = Label("obj1Text", canvas);
		run.obj2Text = Label("obj2Text", canvas);
		run.obj3Text = Label("obj3Text", canvas);
		run.scoreBoosterText = Label("scoreBoosterText", canvas);
		run.coinBoosterText = Label("coinBoosterText", canvas);
		run.distanceBoosterText = Label("distanceBoosterText", canvas);
		GameObject[] displays = new GameObject[3];
		string[] boosters = { "SBDisplay", "CBDisplay", "DBDisplay" };
		// Each booster display gets an icon and a level label named after it, such as
		// SBDisplay/level/SBDisplayLevel.
		for (int i = 0; i < 3; i++)
		{
			displays[i] = Node(boosters[i], canvas, typeof(RectTransform));
			Add<Image>("icon", displays[i]);
			Label(boosters[i] + "Level", Node("level", displays[i], typeof(RectTransform)));
		}
		run.SBDisplay = displays[0];
		run.CBDisplay = displays[1];
		run.DBDisplay = displays[2];

		// The pause, revive and finish screens are built visible, unlike the hidden panels of the
		// menus.
		run.pauseScreen = Node("pauseScreen", canvas, typeof(RectTransform));
		run.obj1TextPause = Label("obj1TextPause", run.pauseScreen);
		run.obj2TextPause = Label("obj2TextPause", run.pauseScreen);
		run.obj3TextPause = Label("obj3TextPause", run.pauseScreen);
		run.ReviveObj = Node("ReviveObj", canvas, typeof(RectTransform));
		run.ReviveScreenCoins = Label("ReviveScreenCoins", run.ReviveObj);
		run.coinPayable = Label("coinPayable", run.ReviveObj);
		run.notEnoughCoins = Label("notEnoughCoins", run.ReviveObj, "Not enough coins").gameObject;
		run.finishScreen = Node("finishScreen", canvas, typeof(RectTransform));
		run.finishScore = Label("finishScore", run.finishScreen);
		run.finishHighScore = Label("finishHighScore", run.finishScreen);
		run.coinsAmountFinal = Label("coinsAmountFinal", run.finishScreen);
		run.distanceAmountFinal = Label("distanceAmountFinal", run.finishScreen);
		run.doubleCoinButton = Add<Image>("doubleCoinButton", run.finishScreen).gameObject;
		Label("doubleCoinAmount", run.doubleCoinButton);

		var spawner = new GameObject("ObstacleSpanner", typeof(ObstacleSpanner)).GetComponent<ObstacleSpanner>();
		spawner.player = player;
		spawner.backMat = new Material { name = "Background" };
		// Five slots, of which only 3 and 4 are filled here: a normal obstacle cleaned up by
		// SelfDestroy and a high one by Explode.
		spawner.obstacles = new GameObject[5];
		spawner.obstacles[3] = Obstacle("Obstacle", typeof(SelfDestroy));
		spawner.obstacles[4] = Obstacle("HighObstacle", typeof(Explode));
		// Coins are 0.6 square tagged Coins, mini coins 0.4 square tagged MiniCoins.
		spawner.Coin = Collectable("Coin", "Coins", 0.6f);
		spawner.miniCoins = Collectable("MiniCoin", "MiniCoins", 0.4f);
	}

	static void MainGameTutorial()
	{
		// The tutorial reuses Player, so its controller receives the same camera, walls, pointer
		// and templates as the main game.
		PlayerControllerTutorial tutorial = Player(typeof(PlayerControllerTutorial));
		GameObject canvas = Canvas();
		// Both instruction labels start hidden, leaving only letsStart on screen.
		tutorial.insPC = Inactive(Label("insPC", canvas, "Hold A or D to draw a line, release it to follow").gameObject);
		tutorial.insMob = Inactive(Label("insMob", canvas, "Hold a side of the screen to draw a line, release it to follow").gameObject);
		tutorial.letsStart = Label("letsStart", canvas, "Let's start!").gameObject;
		// A block across the climb, to be passed by a drawn line.
		Box("tutorialBlock", null, 0, 40, 3, 0.6f, "Obs");
	}
}
