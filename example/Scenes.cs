// The scenes of the game, built in code from the real classes of src/ (no scene files): plain
// GameObjects stand for the art, blank AudioClips for the sounds. Tests reuse these builders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Soomla.Store.ValmeraAssets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for the three scenes registered below, plus the helpers tests use to step frames, press
/// buttons and print the screen.
/// </summary>
public static class Scenes {
	const float FrameSeconds = 0.02f;

	public static void Register() {
		EngineHost.RegisterScene("splash", Splash);
		EngineHost.RegisterScene("game", Game);
		EngineHost.RegisterScene("shop", Shop);
	}

	/// <summary>Runs the frames of that many seconds; false once the game has quit.</summary>
	public static bool Wait(float seconds) {
		// Frames are 0.02 s each and the count is rounded to the nearest, so Wait(0.3f) runs 15
		// frames and Wait(1.5f) runs 75. A time well under half a frame runs none.
		for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++) {
			// Stops at the first frame that reports the game has quit, so no later frame runs.
			if (!EngineHost.RunFrame()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Clicks the active button with that name or path ending ("Parent/Child"): its listeners run
	/// if it can be clicked. Says why when there is not exactly one.
	/// </summary>
	public static bool Click(string name) {
		// Both sides get a leading slash so only whole names match. "Play" finds "Tutorial/Play"
		// but not a button named "AutoPlay", and a full path from the root matches too.
		Button[] found = Active<Button>().Where(b => ("/" + Path(b.transform)).EndsWith("/" + name)).ToArray();
		// Names repeat in these scenes (Play, Later, Like), so a bare name can match several
		// active buttons. Then nothing is clicked, and a path ending such as "RateBox/Later" is
		// needed.
		if (found.Length != 1) {
			Console.WriteLine(found.Length == 0 ? "no active button " + name : "several buttons: " + string.Join(", ", found.Select(b => Path(b.transform))));
			return false;
		}
		// A button that is found but not interactable gives false without running its listeners.
		// Tests rely on this to check that a skill is still locked.
		if (!found[0].interactable) {
			Console.WriteLine(name + " can't be clicked now");
			return false;
		}
		found[0].onClick.Invoke();
		return true;
	}

	/// <summary>Prints what the screen would show.</summary>
	public static void Show() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (Text text in Active<Text>()) {
			Console.WriteLine("  " + Path(text.transform) + ": " + text.text);
		}
		foreach (Button button in Active<Button>()) {
			Console.WriteLine("  [" + Path(button.transform) + "]" + (button.interactable ? "" : " (can't be clicked)"));
		}
		// Only objects with these four tags are listed, with positions to two decimals.
		foreach (string tag in new[] { "Player", "Mod", "PunchLeft", "PunchRight" }) {
			foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag)) {
				Console.WriteLine("  " + tag + " " + g.name + " x=" + g.transform.position.x.ToString("F2") + " y=" + g.transform.position.y.ToString("F2"));
			}
		}
	}

	/// <summary>
	/// Inactive objects are left out, as FindObjectsOfType does, so hidden panels and their buttons
	/// neither print nor click.
	/// </summary>
	static T[] Active<T>() where T : UnityEngine.Object { return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T)); }

	/// <summary>
	/// Joins names from the root down, as in "InGameCanvas/ComboGroup/Combo".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged") {
		GameObject g = new GameObject(name);
		g.tag = tag;
		// The parent is set before the local position, so x and y are offsets from the parent.
		// With no parent they are world coordinates.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new() {
		return Make(name, parent, x, y).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "") {
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Press(string name, Transform parent, Action onClick) {
		Button button = Add<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// Deactivates and returns the same object, so it can wrap a Make call inline.
	/// </summary>
	static GameObject Hidden(GameObject g) {
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// An ordinary object at the origin, untagged unless a tag is given, handed to
	/// EngineHost.MakePrefab.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged") {
		GameObject prefab = Make(name, null, 0, 0, tag);
		EngineHost.MakePrefab(prefab);
		return prefab;
	}

	static BoxCollider2D Box(GameObject g, float width, float height, bool trigger) {
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static void Body(GameObject g) {
		// With gravity at zero, bodies keep their height instead of falling onto the ground.
		g.AddComponent<Rigidbody2D>().gravityScale = 0;
	}

	/// <summary>
	/// Skill prefabs get a trigger box one unit high and of the given width: 1 for the small shots,
	/// 6 for Kameha, 12 for BigBall.
	/// </summary>
	static GameObject SkillPrefab(string name, string tag, float width) {
		GameObject prefab = Make(name, null, 0, 0, tag);
		prefab.AddComponent<Skill>();
		Box(prefab, width, 1, true);
		EngineHost.MakePrefab(prefab);
		return prefab;
	}

	static void Splash() {
		Make("Splash").AddComponent<Splash>();
		Make("SplashAds").AddComponent<SplashAds>();
		Make("GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static void Game() {
		GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
		// At z -10 the camera sits in front of the plane z 0, where Make puts every object.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraController>();
		BackgroundBehaviour background = Add<BackgroundBehaviour>("Background");
		// Only the first background starts active.
		background.BackgroundList = new[] { Make("City", background.transform), Hidden(Make("Temple", background.transform)) };

		SoundController sound = Add<SoundController>("SoundController");
		sound.gameObject.AddComponent<AudioSource>();
		// Every public AudioClip field of SoundController gets a blank clip named after the field.
		// None is left null, and each sound can be told apart by its name.
		foreach (FieldInfo clip in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			clip.SetValue(sound, new AudioClip { name = clip.Name });
		}

		// A solid, non-trigger box 400 wide, centred 1.6 below the fighter's line.
		GameObject ground = Make("Ground", null, 0, -1.6f, "Ground");
		Box(ground, 400, 1, false);

		// Effects, shared by the enemies.
		GameObject boom = Prefab("Boom"), footSign = Prefab("FootSign"), switchEffect = Prefab("SwitchEffect");
		GameObject coin = Prefab("Coin"), meat = Prefab("Meat");
		// Takes name, hit points, speed, switching and boss. Speed ranges from the given value to
		// one more, so the Runner gets 3 to 4. A boss strikes for 10, any other enemy for 5.
		Func<string, float, float, bool, bool, GameObject> enemy = (name, hp, speed, switching, boss) => {
			GameObject e = Make(name, null, 0, 0, "Mod");
			e.AddComponent<Animator>();
			Box(e, 1.5f, 2, true);
			Body(e);
			Mod mod = e.AddComponent<Mod>();
			mod.startModHP = hp;
			mod.MinSpeed = speed;
			mod.MaxSpeed = speed + 1;
			mod.isSwitchMod = switching;
			mod.isBoss = boss;
			mod.ModDamge = boss ? 10 : 5;
			mod.HPGroup = Make("HPGroup", e.transform, 0, 1.3f);
			mod.HpObject = Make("HP", mod.HPGroup.transform);
			mod.FootSign = footSign;
			mod.BoomEffect = boom;
			mod.SwitchEffect = switchEffect;
			mod.CoinOb = coin;
			mod.MeatOb = meat;
			EngineHost.MakePrefab(e);
			return e;
		};
		// The Switcher takes two hits to beat; the Runner and the Walker take one each.
		GameObject switcher = enemy("Switcher", 2, 2.5f, true, false), runner = enemy("Runner", 1, 3, false, false), walker = enemy("Walker", 1, 2, false, false);

		// Always on screen: score, wave, gold and the bars' numbers.
		GameObject hud = Make("HUD");
		GameObject inGame = Make("InGameCanvas");
		GameObject tutorial = Make("Tutorial");

		GameObject player = Make("Player", null, 0, 0, "Player");
		Box(player, 1.5f, 2, true);
		Body(player);
		PlayerBehaviour fighter = player.AddComponent<PlayerBehaviour>();
		// Three heights 1.5 apart: 1.5, 0 and -1.5.
		fighter.TopLeftPosition = new Vector3(0, 1.5f, 0);
		fighter.MiddleLeftPosition = Vector3.zero;
		fighter.BottomLeftPosition = new Vector3(0, -1.5f, 0);
		fighter.SS1 = Make("SS1", player.transform);
		fighter.SS2 = Make("SS2", player.transform);
		fighter.SS3 = Make("SS3", player.transform);
		foreach (GameObject form in new[] { fighter.SS1, fighter.SS2, fighter.SS3 }) {
			form.AddComponent<Animator>();
		}
		fighter.ForSS2Upper = new GameObject[0];
		fighter.ForSS3Upper = new GameObject[0];
		fighter.HpObject = Make("HPBar", player.transform, 0, 1.4f);
		fighter.MpObject = Make("MPBar", player.transform, 0, 1.3f);
		fighter.HPTextOb = Label("HP", hud.transform);
		fighter.MPTextOb = Label("MP", hud.transform);
		fighter.BlackScreen = Make("BlackScreen");
		// Both small shots share the tag SkillChuong, so counting that tag sees either one.
		fighter.SkillCanChien = SkillPrefab("CanChien", "SkillChuong", 1);
		fighter.SkillChuongNho = SkillPrefab("ChuongNho", "SkillChuong", 1);
		fighter.SkillKameha = SkillPrefab("Kameha", "SkillKameha", 6);
		fighter.SkillBigBall = SkillPrefab("BigBall", "SkillBigBall", 12);
		fighter.SkillBigBall.AddComponent<SkillEffect>();
		fighter.EffectDamgList = new[] { Prefab("HitSpark"), Prefab("HitStar") };
		// Both fight effects share the tag FightEffect, so one count covers a good or a bad
		// effect.
		fighter.FightGoodEffect = Prefab("FightGood", "FightEffect");
		fighter.FightBadEffect = Prefab("FightBad", "FightEffect");
		fighter.TransformEffect = Prefab("TransformEffect");

		// Built after the fighter, so that its Update runs before SpawnMod's.
		SpawnMod spawnMod = Add<SpawnMod>("SpawnMod");
		spawnMod.ObstaclePrefabList = new[] { switcher, runner, walker };
		spawnMod.BossPrefabList = new[] { enemy("Boss", 3, 1.5f, false, true) };
		// Enemies enter 9 or 11 units to either side.
		spawnMod.SpawnPositionList = new[] { new Vector3(-9, 0, 0), new Vector3(9, 0, 0), new Vector3(-11, 0, 0), new Vector3(11, 0, 0) };
		spawnMod.maxSpawnObstacle = 6;
		// Starts as an empty list, which tests read by Count and by index.
		spawnMod.Obstacle = new List<GameObject>();

		GameController game = Add<GameController>("GameController");
		game.Player = player.transform;
		game.Tutorial = tutorial;
		game.InGameCanvas = inGame;
		game.MainMenu = Hidden(Make("MainMenu"));
		game.HPObject = fighter.HpObject;
		game.ScoreGame = Label("Score", hud.transform);
		game.Wave = Label("Wave", hud.transform);
		game.GoldNumber = Label("Gold", hud.transform);
		game.GoldNumberShadow = Label("GoldShadow", hud.transform);
		game.bestScoreOnTut = Make("BestScore", tutorial.transform).AddComponent<TextMesh>();
		Label("Title", tutorial.transform, "Punch left and right before the enemies strike");
		Press("Play", tutorial.transform, game.StartGame);
		Press("Shop", tutorial.transform, game.GoToShop);
		Press("Leaderboard", tutorial.transform, game.ShowLeaderBoardNow);
		Press("MoreApps", tutorial.transform, game.ShowMoreApps);
		Press("Exit", tutorial.transform, game.ExitBoxShow);

		game.comboGroup = Make("ComboGroup", inGame.transform);
		game.comboGroup.AddComponent<Animator>();
		game.comboNumber = Label("Combo", game.comboGroup.transform);
		Press("PunchLeft", inGame.transform, fighter.PunchLeft);
		Press("PunchRight", inGame.transform, fighter.PunchRight);
		Press("KamehaLeft", inGame.transform, fighter.KamehaLeft).gameObject.AddComponent<SkillOnOff>().UnlockIfTransformSS = 1;
		Press("KamehaRight", inGame.transform, fighter.KamehaRight).gameObject.AddComponent<SkillOnOff>().UnlockIfTransformSS = 1;
		SkillOnOff bigBall = Press("BigBall", inGame.transform, fighter.BigBall).gameObject.AddComponent<SkillOnOff>();
		bigBall.isSkillKameha = false;
		fighter.TransformButton = Press("TransformUp", inGame.transform, fighter.TransformUp).gameObject;

		game.PopUp = Make("PopUp");
		// The exit box starts hidden under PopUp.
		GameObject exitBox = Hidden(Make("ExitGameBox", game.PopUp.transform));
		Label("Question", exitBox.transform, "Quit the game?");
		Press("Yes", exitBox.transform, game.ExitGame);
		Press("No", exitBox.transform, game.CloseBox);

		GameOverController results = Add<GameOverController>("GameOver");
		game.GameOver = results.gameObject;
		results.content = Make("Results", results.transform);
		Transform content = results.content.transform;
		results.Score = Label("Score", content);
		results.Combo = Label("BestCombo", content);
		results.finalScore = Label("Final", content);
		results.bestScore = Label("Best", content);
		results.Tip = Label("Tip", content);
		results.newBestScore = Label("NewBest", content, "New best score!").gameObject;
		results.particleIfWin = Make("Particles", content);
		Press("Replay", content, game.GoToTutorial);
		Press("BuyLife", content, game.PlayerBuyLife);

		game.FLight = Make("FLight");
		// White with alpha 0, so it shows nothing until its colour changes.
		game.FLight.AddComponent<Image>().color = new Color(1, 1, 1, 0);

		// The duel: punches fall in two lanes at x -1.15 and 1.15 of the punch parent onto the line
		// of PunchCheck, far above the fight.
		game.BostFightScreen = Make("BostFightScreen");
		Transform duel = game.BostFightScreen.transform;
		Label("Title", duel, "Boss duel: press the side of the lowest punch");
		Func<string, GameObject> punch = tag => {
			// Each punch is tagged with its own name, PunchLeft or PunchRight. These are also the
			// names of the in-game punch buttons, so a test can press the button named by a
			// punch's tag.
			GameObject p = Make(tag, null, 0, 0, tag);
			p.AddComponent<PunchFS>();
			p.AddComponent<Animator>();
			Box(p, 1, 0.5f, true);
			EngineHost.MakePrefab(p);
			return p;
		};
		// The spawner and PunchCheck both sit 20 units up within the duel screen.
		SpawnPunch spawnPunch = Add<SpawnPunch>("SpawnPunch", duel, 0, 20);
		spawnPunch.ObstaclePrefabList = new[] { punch("PunchLeft"), punch("PunchRight") };
		spawnPunch.SpawnPositionList = new Vector3[0];
		spawnPunch.maxSpawnObstacle = 14;
		spawnPunch.Obstacle = new List<GameObject>();
		spawnPunch.ParentObject = Make("Punches", duel).transform;
		PunchCheck punchCheck = Add<PunchCheck>("PunchCheck", duel, 0, 20);
		punchCheck.goodEffect = Prefab("GoodEffect");
		punchCheck.goodText = Prefab("GoodText", "FsText");
		punchCheck.missText = Prefab("MissText", "FsText");

		GameObject stats = Make("Stats");
		// Tests read the stats from Stats/Defense/Text and Stats/Block/Text.
		Label("Text", Make("Defense", stats.transform).transform);
		Label("Text", Make("Block", stats.transform).transform);

		GuideCTL guide = Add<GuideCTL>("Guide");
		game.Guide = guide.gameObject;
		guide.Mod1 = switcher;
		guide.Mod2 = runner;
		guide.Mod3 = walker;
		// The guide's boss has 1 hit point, against 3 for the game's boss.
		guide.Boss = enemy("GuideBoss", 1, 1.5f, false, true);
		// One object is assigned to both the guide and the game controller.
		guide.GuideCanvas = game.GuideCanvas = Make("GuideCanvas");
		Transform lessons = game.GuideCanvas.transform;
		foreach (string[] lesson in new[] {
				new[] { "StepMod1", "Lesson 1: when an enemy comes close, punch toward it" },
				new[] { "StepMod2", "Lesson 2: a fast enemy, punch it in time" },
				new[] { "StepMod3", "Lesson 3: a strong enemy jumps behind you when first hit" },
				new[] { "StepBoss", "Lesson 4: punch the boss, then press the side of each falling punch" } }) {
			Transform step = Make(lesson[0], lessons).transform;
			Label("Text", step, lesson[1]);
			Press("Practice", step, guide.GoToPractice);
		}
		Transform goodJob = Make("GoodJob", lessons).transform, badJob = Make("BadJob", lessons).transform, finish = Make("FinishGuide", lessons).transform;
		Label("Text", goodJob, "Good job!");
		Press("Next", goodJob, guide.GoToNextStep);
		Label("Text", badJob, "You were hit.");
		Press("TryAgain", badJob, guide.BackToLession);
		Label("Text", finish, "You finished the guide!");
		Press("Play", finish, game.StartGame);

		foreach (int side in new[] { -1, 1 }) {
			// Each side's trigger is 8 wide and centred at x 7 or -7, so it spans 3 to 11 units
			// out on that side.
			NaviController navi = Add<NaviController>(side < 0 ? "NaviLeft" : "NaviRight", null, 7 * side, 0);
			Box(navi.gameObject, 8, 2, true);
			navi.ObjectInactive = Make("Off", navi.transform);
			navi.ObjectActive = Label("On", navi.transform, side < 0 ? "<< enemy" : "enemy >>").gameObject;
		}

		GameObject soundButton = Make("SoundButton", null, 7, 4);
		soundButton.AddComponent<BoxCollider>();
		soundButton.AddComponent<AudioSource>().clip = new AudioClip { name = "button" };
		soundButton.AddComponent<SounBtn>();

		Make("Services").AddComponent<Services>();
		DeTu companion = Add<DeTu>("DeTu");
		companion.Body = Make("Body", companion.transform);
		companion.Body.AddComponent<Animator>();
	}

	static void Shop() {
		Make("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		StoreController store = Add<StoreController>("StoreController");
		Transform t = store.transform;
		store.GoldNumber = Label("Gold", t);
		store.MessageBox = Make("MessageBox", t);
		store.MessageText = Label("Message", store.MessageBox.transform);
		Press("OK", store.MessageBox.transform, store.CloseBox);
		store.RateBox = Make("RateBox", t);
		Label("Text", store.RateBox.transform, "Rate the game to get this for free");
		Press("Rate", store.RateBox.transform, store.RateGame);
		Press("Later", store.RateBox.transform, store.CloseBox);
		store.LikeBox = Make("LikeBox", t);
		Label("Text", store.LikeBox.transform, "Like our page to get this for free");
		Press("Like", store.LikeBox.transform, store.LikePage);
		Press("Later", store.LikeBox.transform, store.CloseBox);

		// Each item is an ItemInShop named by its id and clickable itself, with a BuyBtn child
		// showing the price and a "Selected" label.
		Func<Transform, string, string, ItemInShop> item = (group, id, price) => {
			ItemInShop shopItem = Add<ItemInShop>(id, group);
			shopItem.IDNumber = id;
			shopItem.gameObject.AddComponent<Button>();
			Label("Text", Add<Button>("BuyBtn", shopItem.transform).transform, price);
			Label("Selected", shopItem.transform, "selected");
			return shopItem;
		};
		Transform energy = Make("GroupEnergy").transform, companions = Make("GroupDeTu").transform;
		item(energy, "Energy", "3");
		item(energy, "SuperEnergy", "500");
		ItemInShop monk = item(companions, "Monk", "FREE");
		// Find gets the BuyBtn child by name. Putting the Like button there means "Like" names two
		// buttons in this scene; the other is under LikeBox.
		Press("Like", monk.transform.Find("BuyBtn"), monk.FreeItemByLikeFaceBook);
		item(companions, "Tiger", "5");
		item(companions, "Dragon", "1000");
		// Has no parent and reloads the game scene.
		Press("Back", null, () => Application.LoadLevel("game"));
	}
}
