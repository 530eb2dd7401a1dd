// One test a job of ../shared/JOBS.md, played through the scenes that the start builds, then the
// rules the jobs rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = PlayerContronller.PLAYERSTATE;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All engine state is static: the scene list, the PlayerPrefs file and the time. So test
/// parallelization is turned off for the assembly, and each test starts with its own Load.
/// </summary>
public class JobTests {
	static GameObject Obj(string name) { return Engine.objects.First(o => o.name == name); }
	static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	static PlayerContronller Player { get { return Get<PlayerContronller>("Player"); } }
	static Vector3 At { get { return Obj("Player").transform.position; } }
	static int Gold { get { return PlayerPrefs.GetInt("PlayerGold"); } }
	static int Keys { get { return PlayerPrefs.GetInt("KeyQuanlity"); } }
	/// <summary>
	/// Counts clones of the kind that are switched on themselves; Instantiate names each copy with
	/// "(Clone)".
	/// </summary>
	static int Shown(string name) { return Engine.objects.Count(o => o.name == name + "(Clone)" && o.activeSelf); }

	static void Load(string scene, int gold = 0, int keys = 0) {
		// Gold and keys are written before the scene loads, so its scripts start with them.
		// timeScale is reset because a pause in an earlier test can leave it at 0.
		PlayerPrefs.SetInt("PlayerGold", gold);
		PlayerPrefs.SetInt("KeyQuanlity", keys);
		Time.timeScale = 1;
		Game.Load(scene);
	}

	static void Do(params string[] lines) {
		foreach (string line in lines) Game.Do(line);
	}

	/// <summary>
	/// Shows a pooled item of the kind in lane x, dz ahead of the player, at height y.
	/// </summary>
	static GameObject Put(string kind, float x, float dz, float y) {
		// An inactive clone must already be in the scene. The Spawn clones made during Load's
		// frame provide one, and First throws when every clone of the kind is shown.
		GameObject item = Engine.objects.First(o => o.name == kind + "(Clone)" && !o.activeSelf);
		item.transform.position = new Vector3(x, y, At.z + dz);
		item.SetActive(true);
		return item;
	}

	static void Die() {
		// The obstacle is 1.5 ahead, at its resting height, in the player's lane. Callers leave
		// gold below 100 so that this crash ends the run.
		Put("Obstacle", 0, 1.5f, 0.125f);
		Do("frames 10");
		Assert.Equal(State.DIE, Player.playerState);
	}

	[Fact]
	public void NewGame() {
		Load("menu");
		Do("click MenuManager newGame", "frames 1");
		// Index 1 is GamePlay, from the order in which Game registers its scenes.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ToTheShop() {
		Load("menu");
		Do("click MenuManager goToShop", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MuteToggle() {
		Load("menu");
		Do("click SoundManager onClick");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("off", Get<Image>("SoundBtn").sprite.name);
		Do("click SoundManager onClick");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("on", Get<Image>("SoundBtn").sprite.name);
	}

	[Fact]
	public void Volume() {
		Load("menu");
		Do("slider SoundSlider 0.4", "click SoundManager onSoundChange");
		Assert.Equal(0.4f, AudioListener.volume);
	}

	[Fact]
	public void ChooseKeyPack() {
		Load("Shop");
		Assert.Equal("1 keys", Get<Text>("QuanlityKeyTxt").text);
		Do("click TenKeys clickKey");
		Assert.Equal("10 keys", Get<Text>("QuanlityKeyTxt").text);
		Assert.Equal("700", Get<Text>("PriceTxt").text);
		// Color defines no equality of its own, so Assert.Equal compares its four fields, alpha
		// included.
		Assert.Equal(Obj("TenKeys").transform.FindChild("Img").GetComponent<Image>().color, Get<Image>("EnlargeImage").color);
		Assert.Equal(10, Get<ShopManager>("ShopManager").currentQuanlity);
	}

	[Fact]
	public void BuyWithEnoughGoldOnly() {
		Load("Shop", 450);
		// 450 gold buys five keys at 400, leaving 50. The later Buy with 50 gold is refused and
		// shows SorryDialogue.
		Do("click FiveKeys clickKey", "click ShopManager Buy", "frames 1");
		Assert.Equal(50, Gold);
		Assert.Equal(5, Keys);
		Assert.Equal("Current gold: 50", Get<Text>("GoldTxt").text);
		Assert.Equal("Current key: 5", Get<Text>("CurrentKeyTxt").text);
		Assert.True(Obj("AddDialogue").activeSelf);
		Do("click ShopManager ok");
		Assert.False(Obj("AddDialogue").activeSelf);
		Do("click ShopManager Buy");
		Assert.Equal(50, Gold);
		Assert.Equal(5, Keys);
		Assert.True(Obj("SorryDialogue").activeSelf);
		Do("click ShopManager no");
		Assert.False(Obj("SorryDialogue").activeSelf);
	}

	[Fact]
	public void FreeGold() {
		Load("Shop");
		Do("click ShopManager hackGold", "frames 1");
		Assert.Equal(2000, Gold);
		Assert.Equal("Current gold: 2000", Get<Text>("GoldTxt").text);
	}

	[Fact]
	public void BackToMenu() {
		Load("Shop");
		Do("click ShopManager backToMenu", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Run() {
		Load("GamePlay");
		// The camera's z distance to the player, which must stay the same while running.
		float gap = At.z - Obj("Main Camera").transform.position.z;
		Do("frames 120");
		Assert.True(At.z > 11);
		Assert.Equal(gap, At.z - Obj("Main Camera").transform.position.z, 3);
		Assert.Equal(48, Obj("Ground").transform.position.z);
		Assert.Equal("2", Get<Text>("ScoreTxt").text);
		Assert.Equal(0, Obj("OrginalPos").transform.position.z);
		Assert.InRange(At.z - Get<GameContronller>("GameContronl").playerDistance, 0, 0.11f);
	}

	[Fact]
	public void LanesStopAtEdgesAndObstacles() {
		Load("GamePlay");
		// Two presses from the middle lane: the second is refused at the left edge, -1.
		Do("key LeftArrow", "key LeftArrow");
		Assert.Equal(-1, At.x);
		Do("key RightArrow");
		Assert.Equal(0, At.x);
		// An obstacle level with the player in the right lane blocks the move. The player stays
		// put and JumpRight is set instead.
		Put("Obstacle", 1, 0, 0.125f);
		Do("key RightArrow");
		Assert.Equal(0, At.x);
		Assert.True(Get<Animator>("Player").parameters["JumpRight"]);
	}

	[Fact]
	public void SwipesLongAndQuickOnly() {
		Load("GamePlay");
		GameObject block = Put("Obstacle", -1, 0, 0.125f);
		// The first swipe is blocked by the obstacle in the left lane; once it is hidden, the next
		// swipe succeeds. A 40 pixel swipe is too short, and a touch held for 31 frames, about
		// 0.52 s, does not count either.
		Do("swipe -100 0");
		block.SetActive(false);
		Do("frames 1");
		Assert.Equal(0, At.x);
		Do("swipe -100 0");
		Assert.Equal(-1, At.x);
		Do("swipe 40 0");
		Assert.Equal(-1, At.x);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Do("frames 31");
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(100, 0) } };
		Do("frames 1");
		Assert.Equal(-1, At.x);
		Do("swipe 100 0");
		Assert.Equal(0, At.x);
		Do("swipe 0 -100");
		Assert.Equal(State.COUCH, Player.playerState);
		// Waiting 30 frames lets the 0.5 s couch clip end before the jump swipe.
		Do("frames 30", "swipe 0 100");
		Assert.Equal(State.JUMPING, Player.playerState);
	}

	[Fact]
	public void Jump() {
		Load("GamePlay");
		Do("key Space");
		float top = 0;
		for (int i = 0; i < 30; i++) {
			// A second Space at frame 12, while in the air, must not raise the peak past 0.42.
			Do(i == 12 ? "key Space" : "frames 1");
			top = Math.Max(top, At.y);
		}
		Assert.InRange(top, 0.38f, 0.42f);
		Assert.Equal(State.AUTORUN, Player.playerState);
		Put("Obstacle", 0, 1.2f, 0.125f);
		// Landing on top of an obstacle is expected to raise maxHeight to 0.475.
		Obj("Player").transform.position = new Vector3(0, 0.45f, At.z);
		Do("frames 12");
		Assert.Equal(0.475f, Player.maxHeight);
	}

	[Fact]
	public void SlideUnderRollingObstacle() {
		Load("GamePlay");
		GameObject roll = Put("RollObstacle", 0, 1, 0.375f);
		Do("key DownArrow");
		Assert.Equal(State.COUCH, Player.playerState);
		Do("frames 20");
		// After 20 frames the player is past the bar and still crouched. By 35 frames the 0.5 s
		// clip has ended the crouch.
		Assert.True(At.z > roll.transform.position.z + 0.3f);
		Assert.Equal(State.COUCH, Player.playerState);
		Do("frames 15");
		Assert.Equal(State.AUTORUN, Player.playerState);
		Assert.False(Obj("Retry").activeSelf);
	}

	[Fact]
	public void SpeedUpSixTimes() {
		Load("GamePlay", 1000000);
		Do("frames 610");
		// 610 frames is about 10.2 s. One raise gives 6 × 1.05 = 6.3 and a delay of 1.5 - 0.1 =
		// 1.4. By 4210 frames six raises are expected: about 8.04 and 0.9.
		Assert.Equal(6.3f, Player.playerMaxZVelocity, 3);
		Assert.Equal(1.4f, Get<Spawn>("Spawn").spawnDelay, 3);
		Do("frames 3600");
		Assert.Equal(6 * Math.Pow(1.05, 6), Player.playerMaxZVelocity, 3);
		Assert.Equal(0.9f, Get<Spawn>("Spawn").spawnDelay, 3);
	}

	[Fact]
	public void SpawnFromPool() {
		Load("GamePlay");
		// With emptyPercent 0, every spawn call gives an item. So after one second each of the
		// three lanes shows one item more than 20 ahead.
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Spawn")) o.GetComponent<Spawn>().emptyPercent = 0;
		Do("frames 60");
		Assert.Equal(3, Engine.objects.Count(o => o.name.EndsWith("(Clone)") && o.activeSelf && o.transform.position.z > At.z + 20));
		Spawn spawn = Get<Spawn>("Spawn");
		// Each of 300 calls must show exactly one item, whatever kind is drawn.
		for (int i = 0; i < 300; i++) {
			foreach (GameObject o in Engine.objects.Where(o => o.name.EndsWith("(Clone)"))) o.SetActive(false);
			spawn.gameObject.SendMessage("SpawnItem");
			Assert.Equal(1, Engine.objects.Count(o => o.name.EndsWith("(Clone)") && o.activeSelf));
		}
		for (int i = 0; i < 5; i++) spawn.gameObject.SendMessage("SpawnItem");
		Assert.Equal(5, Engine.objects.Count(o => o.name.EndsWith("(Clone)") && o.activeSelf));
		// At 100 percent a call shows nothing.
		spawn.emptyPercent = 100;
		foreach (GameObject o in Engine.objects.Where(o => o.name.EndsWith("(Clone)"))) o.SetActive(false);
		spawn.gameObject.SendMessage("SpawnItem");
		Assert.Equal(0, Engine.objects.Count(o => o.name.EndsWith("(Clone)") && o.activeSelf));
		// An item 1 behind the player must be hidden within five frames.
		GameObject behind = Put("Obstacle", 0, -1, 0.125f);
		Do("frames 5");
		Assert.False(behind.activeSelf);
	}

	[Fact]
	public void Coins() {
		Load("GamePlay");
		GameObject coins = Put("Coins", 0, 1, 0.375f);
		Do("frames 8");
		// The first coin counts 2 on CoinTxt and all three count 6. The last coin is hidden once
		// taken.
		Assert.Equal("2", Get<Text>("CoinTxt").text);
		Do("frames 30");
		Assert.False(coins.transform.FindChild("Coin").gameObject.activeSelf);
		Assert.Equal("6", Get<Text>("CoinTxt").text);
	}

	[Fact]
	public void Magnet() {
		Load("GamePlay");
		// Shortened to 2 s so the test can see the magnet end.
		Player.magnetTime = 2;
		Put("MagnetItem", 0, 1, 0.375f);
		Do("frames 8");
		Assert.True(Obj("MagnetCoinArea").activeSelf);
		Assert.True(Obj("MainMagnetEffect").activeSelf);
		// Coins in the left lane, 6 ahead, are all gathered without the player changing lane.
		Put("Coins", -1, 6, 0.375f);
		Do("frames 90");
		Assert.Equal("6", Get<Text>("CoinTxt").text);
		Do("frames 60");
		Assert.False(Obj("MagnetCoinArea").activeSelf);
	}

	[Fact]
	public void X2() {
		Load("GamePlay");
		Put("X2Item", 0, 1, 0.375f);
		Do("frames 8");
		Assert.True(Player.x2Buff);
		Put("Coins", 0, 1, 0.375f);
		Do("frames 8");
		Assert.Equal("4", Get<Text>("CoinTxt").text);
	}

	[Fact]
	public void PickupsLastTheirFullTimeAfterAnother() {
		Load("GamePlay");
		// Both buffs last 1 s, and the second pair is taken about 33 frames after the first. At
		// frame 78, over a second after the first pickup, both are still on. At frame 108, over a
		// second after the second pickup, both are off.
		Player.magnetTime = Player.x2Bufftime = 1;
		for (int i = 0; i < 2; i++) {
			Put("MagnetItem", 0, 0.5f, 0.375f);
			Put("X2Item", 0, 0.5f, 0.375f);
			Do("frames 33");
		}
		Do("frames 12");
		Assert.True(Obj("MagnetCoinArea").activeSelf);
		Assert.True(Player.x2Buff);
		Do("frames 30");
		Assert.False(Obj("MagnetCoinArea").activeSelf);
		Assert.False(Player.x2Buff);
	}

	[Fact]
	public void CrashCostsHundredElseRunEnds() {
		Load("GamePlay", 350);
		// Each crash costs 100 gold and hides the item while the run goes on: a head-on hit, a hit
		// under the rolling bar, or a side brush at x 0.7. Gold falls from 350 to 50.
		foreach ((string kind, float x, float dz, float y) in new[] { ("Obstacle", 0, 1.5f, 0.125f), ("RollObstacle", 0, 1.5f, 0.375f), ("Obstacle", 0.7f, 0.3f, 0.125f) }) {
			GameObject item = Put(kind, x, dz, y);
			int gold = Gold;
			Do("frames 12");
			Assert.Equal(gold - 100, Gold);
			Assert.False(item.activeSelf);
			Assert.Equal(State.AUTORUN, Player.playerState);
		}
		// With 50 gold, less than 100, the next crash ends the run. The game-over texts then copy
		// the gold, distance and score.
		Die();
		Do("frames 1");
		Assert.Equal(50, Gold);
		Assert.True(Obj("Retry").activeSelf);
		Assert.True(Obj("SaveMe").activeSelf);
		Assert.False(Obj("Spawn").activeSelf);
		Assert.Equal("50", Get<Text>("GameOverCoinTxt").text);
		Assert.Equal(((int)Get<GameContronller>("GameContronl").playerDistance).ToString(), Get<Text>("GameOverDistanceTxt").text);
		Assert.Equal(Get<Text>("ScoreTxt").text, Get<Text>("GameOverScoreTxt").text);
	}

	[Fact]
	public void ReviveCountdown() {
		Load("GamePlay");
		Die();
		// After 50 frames the countdown circle and slider are near half. By 110 frames the
		// countdown has run out and the game-over panel shows.
		Do("frames 50");
		Assert.InRange(Get<Image>("SaveMeCircle").fillAmount, 0.4f, 0.6f);
		Assert.InRange(Get<Slider>("SaveMeSlider").value, 0.4f, 0.6f);
		Assert.False(Obj("GameOverPanel").activeSelf);
		Do("frames 60");
		Assert.True(Obj("GameOverPanel").activeSelf);
		Assert.False(Obj("SaveMe").activeSelf);
	}

	[Fact]
	public void ReviveWithKeyOnly() {
		Load("GamePlay", 0, 1);
		Die();
		float z = At.z;
		Do("click UIManager saveMe");
		Assert.True(Obj("AskKeyToSave").activeSelf);
		Assert.False(Obj("SaveMe").activeSelf);
		// Using the one key moves the player back 3 and clears the shown obstacles. The second
		// death, with no key left, goes to game over instead.
		Do("click UIManager okUseKey");
		Assert.Equal(0, Keys);
		Assert.Equal(z - 3, At.z, 3);
		Assert.Equal(0, Shown("Obstacle"));
		Assert.True(Obj("Spawn").activeSelf);
		Do("frames 5");
		Assert.Equal(State.AUTORUN, Player.playerState);
		Assert.True(At.z > z - 3);
		Die();
		Do("click UIManager saveMe", "click UIManager okUseKey");
		Assert.True(Obj("GameOverPanel").activeSelf);
		Assert.Equal(State.DIE, Player.playerState);
		Do("click UIManager hideRevie");
		Assert.False(Obj("ReviePanel").activeSelf);
		// noUseKey reloads GamePlay, so the player is back near the start.
		Do("click UIManager noUseKey", "frames 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(At.z < 1);
	}

	[Fact]
	public void PauseAndMenus() {
		Load("GamePlay", 500);
		Do("click UIManager pauseGame");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Obj("HomeBtn").activeSelf && Obj("ResumeBtn").activeSelf);
		float z = At.z;
		// timeScale 0 gives deltaTime 0, so Frame skips physics and the player does not move.
		Do("frames 10");
		Assert.Equal(z, At.z);
		Do("click UIManager resumeGame", "frames 10");
		Assert.Equal(1, Time.timeScale);
		Assert.True(At.z > z);
		Do("click UIManager clearGold", "click UIManager resetGame", "frames 1");
		Assert.Equal(0, Gold);
		Assert.True(At.z < 1);
		Do("click UIManager goToShop", "frames 1");
		Assert.Equal(2, Application.loadedLevel);
		Load("GamePlay");
		Do("click UIManager pauseGame", "click UIManager goToMenu", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Load("GamePlay");
		Die();
		// Pausing after death goes to the menu.
		Do("click UIManager pauseGame", "frames 1");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ItemsSpinAndHide() {
		Load("GamePlay");
		GameObject magnet = Put("MagnetItem", 1, 5, 0.375f);
		Do("frames 2");
		// Two frames turn the item 4 degrees about y.
		Assert.Equal(4, magnet.transform.rotation.eulerAngles.y);
		// An item raised to y 1.1 must be hidden the next frame. Obstacles stacked at 0.125 and
		// 0.5 in one lane must both go.
		magnet.transform.position = new Vector3(1, 1.1f, At.z + 5);
		Do("frames 1");
		Assert.False(magnet.activeSelf);
		GameObject below = Put("Obstacle", -1, 5, 0.125f), above = Put("Obstacle", -1, 5, 0.5f);
		Do("frames 15");
		Assert.False(below.activeSelf || above.activeSelf);
	}
}
