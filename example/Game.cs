// The start: the engine's and the scenes' part. It builds the three scenes in code, as the
// engine's scene files would, registers them in build order, loads the menu and runs frames with
// the player's input from standard input. Art and sound are blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game {
	/// <summary>
	/// Names that Screen reports as "[name]" whenever such an object is active in the hierarchy,
	/// whatever components it has.
	/// </summary>
	static string[] panels = { "ReviePanel", "SaveMe", "AskKeyToSave", "GameOverPanel", "Retry", "HomeBtn", "ResumeBtn", "SorryDialogue", "AddDialogue", "SoundSlider", "MagnetCoinArea", "MainMagnetEffect" };

	/// <summary>
	/// Registration order sets the build indices: menu 0, GamePlay 1 and Shop 2. The tests compare
	/// these with Application.loadedLevel. The static constructor runs before Main or the first
	/// call from a test, so the list is filled before any Load.
	/// </summary>
	static Game() {
		Engine.scenes.Add(("menu", Menu));
		Engine.scenes.Add(("GamePlay", GamePlay));
		Engine.scenes.Add(("Shop", Shop));
	}

	/// <summary>
	/// Each line of standard input is one command. A command that throws is reported with its
	/// message and the loop goes on. The screen line is printed after every command, failed or not,
	/// until input ends.
	/// </summary>
	static void Main() {
		Load("menu");
		Console.WriteLine(Screen());
		for (string line; (line = Console.ReadLine()) != null;) {
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine("cannot: " + line + " (" + e.Message + ")");
			}
			Console.WriteLine(Screen());
		}
	}

	public static void Load(string scene) {
		// LoadLevel only records the scene's index. An unknown name gives index -1, which asks for
		// nothing, so the current scene stays.
		Application.LoadLevel(scene);
		// The scene is built at the start of the next frame, so one 1/60 s frame is run here. When
		// Load returns, the scene's objects exist and their scripts have had Start and one Update.
		Engine.Frame(1 / 60f);
	}

	/// <summary>
	/// One command: frames N, key NAME, swipe DX DY, click OBJECT METHOD or slider OBJECT VALUE.
	/// </summary>
	public static void Do(string line) {
		// Empty entries are dropped, so extra spaces are harmless. An empty line leaves no words,
		// so w[0] throws, and Main reports that as a failed command.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "frames":
			for (int i = 0; i < int.Parse(w[1]); i++) Engine.Frame(1 / 60f);
			break;
		case "key":
			// Enum.Parse is case-sensitive here, so "key space" fails. The key lasts one frame,
			// because Frame clears Input.keys at its end.
			Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
			Engine.Frame(1 / 60f);
			break;
		case "swipe":
			// The began touch keeps the default position (0, 0), so the ended touch's position is
			// the whole displacement DX DY. The two touches fall in consecutive frames, 1/60 s
			// apart.
			Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
			Engine.Frame(1 / 60f);
			Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(float.Parse(w[1]), float.Parse(w[2])) } };
			Engine.Frame(1 / 60f);
			break;
		case "click":
			// Runs no frame. A scene that the method asks for is built only by a later frame,
			// which is why the tests follow such clicks with "frames 1".
			Named(w[1]).SendMessage(w[2]);
			break;
		case "slider":
			// Only the value changes and nothing is notified, so the volume test clicks
			// SoundManager onSoundChange afterwards.
			Named(w[1]).GetComponent<Slider>().value = float.Parse(w[2]);
			break;
		default:
			throw new ArgumentException("unknown command");
		}
	}

	static GameObject Named(string name) {
		// Unlike GameObject.Find, this also takes inactive objects, so hidden panels can still be
		// clicked. The first object created with that name wins, and First throws when there is
		// none.
		return Engine.objects.First(o => o.name == name);
	}

	/// <summary>
	/// What is on screen: the scene, the active texts and panels, the player, sound, time, gold
	/// and keys.
	/// </summary>
	public static string Screen() {
		string s = "scene " + Engine.scenes[Application.loadedLevel].name;
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
			Image image = o.GetComponent<Image>();
			if (o.GetComponent<Text>() != null) s += " | " + o.name + " " + o.GetComponent<Text>().text;
			if (panels.Contains(o.name)) s += " | [" + o.name + "]";
			if (o.name == "SoundBtn") s += " | SoundBtn " + image.sprite.name;
			if (o.name == "EnlargeImage") s += " | EnlargeImage " + image.color;
			if (o.name == "SaveMeCircle") s += " | SaveMeCircle " + image.fillAmount;
		}
		GameObject player = GameObject.Find("Player");
		if (player != null) {
			PlayerContronller p = player.GetComponent<PlayerContronller>();
			// Example: "player AUTORUN x 0 z 1.5 speed 6". " x2" follows the state only while
			// x2Buff is on, and the 0.## format drops trailing zeros.
			s += string.Format(" | player {0}{1} x {2:0.##} z {3:0.##} speed {4:0.##}", p.playerState, p.x2Buff ? " x2" : "", player.transform.position.x, player.transform.position.z, p.playerMaxZVelocity);
		}
		// GetInt gives 0 for a key never set, so a fresh PlayerPrefs.txt shows gold 0 keys 0.
		return s + " | volume " + AudioListener.volume + " | timeScale " + Time.timeScale + " | gold " + PlayerPrefs.GetInt("PlayerGold") + " keys " + PlayerPrefs.GetInt("KeyQuanlity");
	}

	/// <summary>
	/// x, y and z are offsets from the parent's world position, so a child keeps that offset as the
	/// parent moves. For example, Make("leftCheck", player, -1) with the player at (0, 0.1, 0) puts
	/// it at (-1, 0.1, 0).
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
		GameObject o = new GameObject(name);
		o.tag = tag;
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.position = (parent == null ? Vector3.zero : parent.transform.position) + new Vector3(x, y, z);
		return o;
	}

	static GameObject Box(GameObject o, float x, float y, float z, bool trigger = false) {
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return o;
	}

	static GameObject Label(string name, GameObject parent = null) {
		GameObject o = Make(name, parent);
		o.AddComponent<Text>();
		return o;
	}

	/// <summary>
	/// Takes the object and its children out of the scene, to be instantiated.
	/// </summary>
	static GameObject Prefab(GameObject o) {
		// Drops the object and every object under it from Engine.objects, so none of them gets
		// Start, Update, physics or Find. They remain as templates that Instantiate copies back
		// in. It must be called after the last child is made, since each new GameObject adds
		// itself to the scene list.
		Engine.objects.RemoveAll(g => g.transform.root == o.transform);
		return o;
	}

	static void Menu() {
		Make("MenuManager").AddComponent<MenuManager>();
		Image button = Make("SoundBtn").AddComponent<Image>();
		GameObject slider = Make("SoundSlider");
		slider.AddComponent<Slider>().value = 1;
		SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
		sound.soundSlider = slider;
		// The button starts with the same Sprite object as turnOnImg, so it first shows "on".
		sound.turnOnImg = button.sprite = new Sprite { name = "on" };
		sound.turnOffImg = new Sprite { name = "off" };
	}

	static void Shop() {
		ShopManager shop = Make("ShopManager").AddComponent<ShopManager>();
		shop.currentGoldTxt = Label("GoldTxt");
		// CurrentKeyTxt and QuanlityKeyTxt are given to no field here; the tests read their text
		// by name.
		Label("CurrentKeyTxt");
		Make("SorryDialogue");
		Make("AddDialogue");
		Make("EnlargeImage").AddComponent<Image>();
		shop.priceTxt = Label("PriceTxt");
		Label("QuanlityKeyTxt");
		// The price per key falls with pack size: 100 for one key, 80 a key for five (400), and 70
		// a key for ten (700).
		KeyPack("OneKey", 1, 100, new Color(1, 0, 0));
		KeyPack("FiveKeys", 5, 400, new Color(0, 1, 0));
		KeyPack("TenKeys", 10, 700, new Color(0, 0, 1));
	}

	static void KeyPack(string name, int quanlity, int price, Color color) {
		GameObject pack = Make(name);
		BuyKeyManager buy = pack.AddComponent<BuyKeyManager>();
		buy.quanlity = quanlity;
		buy.price = price;
		Make("Img", pack).AddComponent<Image>().color = color;
	}

	/// <summary>
	/// Lanes at x -1, 0 and 1 on ground whose top is y 0; items are placed at y 0.375, the height
	/// of the rolling obstacle's bar, and an obstacle falls from there to the ground.
	/// </summary>
	static void GamePlay() {
		GameObject effect = Prefab(Make("Effect"));
		// The box is 0.25 high and has a Rigidbody, so it falls until it rests on the ground top
		// at y 0, with its centre at y 0.125.
		GameObject obstacle = Box(Make("Obstacle", null, 0, 0, 0, "Obj"), 0.8f, 0.25f, 1);
		obstacle.AddComponent<Rigidbody>();
		obstacle.AddComponent<ItemContronller>();
		// This trigger spans z -0.6 to -0.5 relative to the obstacle, just before the face the
		// player meets. Physics finds the obstacle's Rigidbody through the parent, so the trigger
		// moves with the obstacle and never touches its own box.
		Box(Make("DeathArea", obstacle, 0, -0.025f, -0.55f, "DeathArea"), 0.8f, 0.2f, 0.1f, true);
		GameObject roll = Box(Make("RollObstacle", null, 0, 0, 0, "Obj"), 0.8f, 0.25f, 0.2f);
		roll.AddComponent<ItemContronller>().itemType = ItemContronller.ITEMTYPE.ROLLOBSTACLE;
		// With no Rigidbody, the bar stays where it is put, at y 0.375. This area then spans y 0
		// to 0.25, across the standing player's box (y 0 to 0.2).
		Box(Make("DeathRollArea", roll, 0, -0.25f, 0, "DeathRollArea"), 0.8f, 0.25f, 0.2f, true);
		GameObject coins = Make("Coins");
		for (int i = 0; i < 3; i++) {
			// Coins sit 1.5 apart along z and 0.25 below their parent. When the parent is placed
			// at y 0.375, the coins sit at 0.125, within the player's height.
			GameObject coin = Box(Make("Coin", coins, 0, -0.25f, 1.5f * i, "Coin"), 0.3f, 0.3f, 0.3f, true);
			coin.AddComponent<Coins>().roateSpeed = 90;
			coin.AddComponent<ItemContronller>().itemType = ItemContronller.ITEMTYPE.COIN;
		}
		// Each template leaves the scene only here, once all its children exist. These five are
		// given to every Spawn.
		GameObject[] items = { Prefab(obstacle), Prefab(roll), Prefab(coins), Prefab(PowerUp("MagnetItem", ItemContronller.ITEMTYPE.MAGNET)), Prefab(PowerUp("X2Item", ItemContronller.ITEMTYPE.X2)) };

		Make("SwipeContronller").AddComponent<SwipeScripts>();
		// The centre is at y 0.1 and the box is 0.2 high, so the player's bottom rests on the
		// ground top at y 0.
		GameObject player = Box(Make("Player", null, 0, 0.1f, 0, "Player"), 0.4f, 0.2f, 0.4f);
		player.AddComponent<Rigidbody>();
		// Triggering "couch" makes the Animator send couchToAutorun to the player's scripts 0.5 s
		// later, which is 30 frames at 1/60 s.
		player.AddComponent<Animator>().AddClip("couch", 0.5f, "couchToAutorun");
		player.AddComponent<AudioSource>();
		PlayerContronller p = player.AddComponent<PlayerContronller>();
		p.playerMaxZVelocity = 6;
		p.leftXPos = -1;
		p.rightXPos = 1;
		p.jumpVelocity = new Vector3(0, 2, 6);
		p.maxHeight = 0.38f;
		p.deathEffect = p.hitEffect = p.explosionEffect = effect;
		p.orginalCheck = Make("orginalCheck", player).transform;
		p.leftCheck = Make("leftCheck", player, -1).transform;
		p.rightCheck = Make("rightCheck", player, 1).transform;
		Make("OrginalPos", player);
		// This trigger is 3 wide and 5 long, centred 2 ahead. It reaches x ±1.5 and z -0.5 to 4.5
		// around the player, so it covers all three lanes.
		Box(Make("MagnetCoinArea", player, 0, 0, 2), 3, 1, 5, true).AddComponent<MagnetCoinContronller>();
		Make("MainMagnetEffect", player);
		Make("MagnetPoint", player);
		Make("CoinEnd", player, 0, 3, 1.5f);
		foreach (float x in new[] { -0.3f, 0.3f }) {
			// Triggers 0.1 wide centred at x ±0.3, just outside the player's box, which reaches
			// ±0.2. As children they share the player's Rigidbody and never touch its box.
			Box(Make("SideCheck", player, x), 0.1f, 0.1f, 0.2f, true).AddComponent<SideCheck>().explosion = effect;
		}
		Box(Make("DisableItemArea", player, 0, 0, -2, "DisableItemArea"), 4, 2, 0.5f, true);

		GameObject gameOverPanel = Make("GameOverPanel");
		GameContronller gc = Make("GameContronl").AddComponent<GameContronller>();
		gc.gameOverScoreText = Label("GameOverScoreTxt", gameOverPanel);
		gc.gameOverCoinText = Label("GameOverCoinTxt", gameOverPanel);
		gc.gameOverDistanceText = Label("GameOverDistanceTxt", gameOverPanel);
		GameObject camera = Make("Main Camera", null, 0, 2, -4);
		camera.AddComponent<CameraFollow>();
		for (int lane = -1; lane <= 1; lane++) {
			// World y is 2 - 1.625 = 0.375, the item height. World z is 25 ahead of the camera, 29
			// ahead of the player at start. There is one Spawn per lane, at x -1, 0 and 1.
			Spawn spawn = Make("Spawn", camera, lane, -1.625f, 25, "Spawn").AddComponent<Spawn>();
			spawn.spawnDelay = 1.5f;
			spawn.items = items;
			spawn.emptyPercent = 20;
			spawn.seedNumber = lane + 2;
		}
		for (int i = 0; i < 5; i++) {
			// Five tiles, each 10 long, centred at z 0 to 40. Together they cover z -5 to 45, with
			// their top at y 0 (centre -0.5, height 1).
			Box(Make("Ground", null, 0, -0.5f, 10 * i, "Ground"), 4, 1, 10).AddComponent<BackGroundContronller>();
		}

		Label("CoinTxt");
		Label("ScoreTxt");
		// SaveMe is a child of ReviePanel, so hiding ReviePanel also hides SaveMe with its circle
		// and slider.
		GameObject saveMe = Make("SaveMe", Make("ReviePanel"));
		GameObject circle = Make("SaveMeCircle", saveMe);
		circle.AddComponent<Image>();
		circle.AddComponent<CircleContronller>().gameOverPanel = gameOverPanel;
		GameObject slider = Make("SaveMeSlider", saveMe);
		slider.AddComponent<Slider>();
		slider.AddComponent<SliderContronller>().gameOverPanel = gameOverPanel;
		GameObject ask = Make("AskKeyToSave");
		Make("Ok", ask);
		Label("KeyPlayerHas", ask);
		Make("Retry");
		Make("HomeBtn");
		p.decreaseGoldEffect = Make("DecreaseGoldEffect");
		p.decreaseGoldEffect.AddComponent<Animator>();
		GameObject resume = Make("ResumeBtn");
		Make("UIManager").AddComponent<UIManager>().resumeBtn = resume;
	}

	static GameObject PowerUp(string name, ItemContronller.ITEMTYPE type) {
		// Each power-up is tagged with its own name. It is a 0.3 by 0.6 by 0.3 trigger with no
		// Rigidbody, so it stays where it is put.
		GameObject item = Box(Make(name, null, 0, 0, 0, name), 0.3f, 0.6f, 0.3f, true);
		item.AddComponent<ItemContronller>().itemType = type;
		item.AddComponent<AutoRoate2>();
		return item;
	}
}
