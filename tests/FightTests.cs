/*
 * Exercises the normal fight in the game scene: spawning and score tiers, enemy movement, strikes,
 * loot and boss behaviour, the player's dash punches, skills, transformation, damage and stats,
 * and the score, wave, combo and gold display. Most tests call Game.Play first. They then place
 * enemies with Game.Enemy or wait for SpawnMod through SpawnAt, give input through clicks, keys or
 * direct calls, and advance time with Wait and WaitUntil. Only then do they assert on positions,
 * flags, PlayerPrefs and UI text. Time passes only in the frames the helpers run, so each wait
 * sets the window the asserted behaviour must fit into.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests {

	/// <summary>
	/// The last entry of SpawnMod's Obstacle list is taken as the newest enemy; an empty list
	/// throws.
	/// </summary>
	static Mod Newest(SpawnMod spawn) { return spawn.Obstacle[spawn.Obstacle.Count - 1].GetComponent<Mod>(); }

	/// <summary>Sets the score and waits for SpawnMod's next enemy.</summary>
	static Mod SpawnAt(float score) {
		SpawnMod spawn = Game.Find<SpawnMod>();
		// The count is read before the score changes, so only a spawn after the new score counts;
		// WaitUntil fails if none comes within two seconds.
		int before = spawn.countSpawned;
		Game.Controller.Score = score;
		Game.WaitUntil(() => spawn.countSpawned > before, 2);
		return Newest(spawn);
	}

	[Fact]
	public void Spawning_InTheGameEnemiesComeAtASideOffsetOfThePlayerEveryOneAndAHalfSeconds() {
		Game.Play();
		Mod first = Assert.Single(Game.Enemies());
		// The first enemy's |x| is 9 or 11, so it may come from either side.
		Assert.Contains(Math.Abs(first.transform.position.x), new[] { 9f, 11f });
		// One enemy at 1.4 s and two at 1.6 s bracket a spawn every 1.5 s.
		Game.Wait(1.4f);
		Assert.Single(Game.Enemies());
		Game.Wait(0.2f);
		Assert.Equal(2, Game.Enemies().Length);
	}

	[Fact]
	public void SpawnRule_TiersByScoreABossPastTenFortySeventyAndTheTutorialResetsTheCount() {
		Game.Play();
		// A score of 10 still gives an ordinary enemy and 11 gives a boss, which is the tier edge
		// the test's name calls past ten.
		Assert.False(SpawnAt(10).isBoss);
		Assert.True(SpawnAt(11).isBoss);
		Assert.Contains(SpawnAt(25).name, new[] { "Walker(Clone)", "Runner(Clone)" });
		// At score 25 the spawn rate reads 1.
		Assert.Equal(1f, Game.Find<SpawnMod>().rateSpawn);
		Assert.True(SpawnAt(41).isBoss);
		Assert.Contains(SpawnAt(60).name, new[] { "Walker(Clone)", "Switcher(Clone)" });
		// Going back to the tutorial and pressing Play again makes a score of 11 bring a boss once
		// more.
		Game.Controller.GoToTutorial();
		Game.Wait(0.02f);
		Game.Click("Play");
		Assert.True(SpawnAt(11).isBoss);
	}

	[Fact]
	public void Enemies_WalkToThePlayerFaceItAndStrike() {
		Game.Play();
		Mod walker = Game.Enemy(2, 4);
		Game.Wait(0.7f);
		// After 0.7 s the walker has moved from x 4 to between 3.6 and 3.95, and it faces the
		// player with its x scale flipped to -1.5.
		Assert.InRange(walker.transform.position.x, 3.6f, 3.95f);
		Assert.Equal(-1.5f, walker.transform.localScale.x);
		Game.WaitUntil(() => !walker.gameObject.activeSelf, 3);
		// The walker's strike costs 5 of the 100 HP, and the walker is inactive before WaitUntil's
		// 3 s run out.
		Assert.Equal(95f, Game.Player.PlayerHP);
	}

	[Fact]
	public void EnemyRule_FasterAtHigherScores() {
		// Each call starts a new game, so runs at different scores share no enemies; the distance
		// is measured over the 0.5 s that follow a 0.6 s lead-in.
		Func<float, float> walked = score => {
			Game.Play();
			Game.Controller.Score = score;
			Mod walker = Game.Enemy(2, 8);
			Game.Wait(0.6f);
			float start = walker.transform.position.x;
			Game.Wait(0.5f);
			return start - walker.transform.position.x;
		};
		// At score 0 the walker covers 1 to 1.5 units in the 0.5 s; at score 1600 it covers 3.5 to
		// 4.
		Assert.InRange(walked(0), 1, 1.5f);
		Assert.InRange(walked(1600), 3.5f, 4);
	}

	[Fact]
	public void EnemyRule_BeatenOnesAreFlungOffSwitchersJumpBehindAndFarOnesArePutAway() {
		Game.Play();
		// Prefab 0 is the switcher; the enemy at x 13.5 must already be inactive one frame later.
		Mod switcher = Game.Enemy(0, 2.2f), far = Game.Enemy(2, 13.5f);
		Game.Wait(0.02f);
		Assert.False(far.gameObject.activeSelf);
		Game.Click("PunchRight");
		Game.WaitUntil(() => switcher.transform.position.x < Game.Player.transform.position.x, 1);
		// The switcher lands exactly 2 units left of the player.
		Assert.Equal(Game.Player.transform.position.x - 2, switcher.transform.position.x);
		Game.Click("PunchLeft");
		Game.WaitUntil(() => switcher.isDead, 1);
		Assert.Equal(1, Game.Controller.Score);
		// A beaten enemy gets a gravity scale of 5 and is deactivated within one second.
		Assert.Equal(5, switcher.GetComponent<Rigidbody2D>().gravityScale);
		Game.WaitUntil(() => !switcher.gameObject.activeSelf, 1);
	}

	[Fact]
	public void EnemyRule_LootIsACoinWorthOneToFourGoldOrMeatWorthTenHp() {
		Game.Play();
		// A hundred enemies at x 5 are each hurt once; Start seeded Random with 1, so the loot
		// counts repeat from run to run.
		Mod[] mods = Enumerable.Range(0, 100).Select(i => Game.Enemy(2, 5)).ToArray();
		Game.Wait(0.02f);
		// HP is set to 10 first, so each meat's 10 HP can be counted from a known base.
		Game.Player.PlayerHP = 10;
		foreach (Mod mod in mods) {
			mod.ModHurt(1);
		}
		Transform[] all = (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform));
		int coins = all.Count(t => t.name == "Coin(Clone)"), meat = all.Count(t => t.name == "Meat(Clone)");
		Assert.InRange(coins, 5, 30);
		// Gold lies between one and four per coin, and meat is at least one but fewer than the
		// coins.
		Assert.InRange(PlayerPrefs.GetInt("Gold"), coins, 4 * coins);
		Assert.InRange(meat, 1, coins - 1);
		Assert.Equal(10 + 10 * meat, Game.Player.PlayerHP);
		Assert.Equal(100, Game.Controller.Score);
	}

	[Fact]
	public void EnemyRule_ABossThatLandsAHitRisesAndVanishes() {
		Game.Play();
		// The boss at x 1.5 lands a 10 HP hit within one second, then rises above y 1.5 and is
		// deactivated.
		Mod boss = Game.Enemy(-1, 1.5f);
		Game.Wait(1);
		Assert.Equal(90f, Game.Player.PlayerHP);
		Game.Wait(0.6f);
		Assert.True(boss.transform.position.y > 1.5f);
		Game.WaitUntil(() => !boss.gameObject.activeSelf, 2);
	}

	[Fact]
	public void Punches_DashToTheNearestEnemyOnThatSideHitItAndSlowTime() {
		Game.Play();
		// Both enemies are on the left, at -2 and -2.4, and only the nearer one should die.
		Mod near = Game.Enemy(2, -2), far = Game.Enemy(2, -2.4f);
		Game.Wait(0.02f);
		Game.Click("PunchLeft");
		// The kill must come within 0.3 s, which is at most 15 frames of WaitUntil.
		Game.WaitUntil(() => near.isDead, 0.3f);
		Assert.True(Game.Player.transform.position.x < -0.3f);
		Assert.False(far.isDead);
		// A landing punch gives 3 MP, slows time and leaves exactly one FightEffect; one frame
		// later the combo reads 1.
		Assert.Equal(3f, Game.Player.PlayerMP);
		Assert.True(Time.timeScale < 1);
		Assert.Single(GameObject.FindGameObjectsWithTag("FightEffect"));
		Game.Wait(0.02f);
		Assert.Equal("1", Game.Text("InGameCanvas/ComboGroup/Combo"));
	}

	[Fact]
	public void PunchRule_KeysAndMouseDashAndADashThatHitsNothingStuns() {
		Game.Play();
		Game.Wait(0.02f);
		// A right-arrow dash with no enemy ends at x 2.5 and leaves the fighter stunned.
		Game.Key(KeyCode.RightArrow);
		Game.WaitUntil(() => !Game.Player.isAttacking, 1);
		Assert.Equal(2.5f, Game.Player.transform.position.x);
		Assert.True(Game.At("Player/SS1").GetComponent<Animator>().GetBool("isStun"));
		// A left click at screen point zero is the second input, after which the fighter is at x
		// 0.
		EngineHost.PressMouse(0, Vector3.zero);
		Game.Wait(0.02f);
		Game.WaitUntil(() => !Game.Player.isAttacking, 1);
		Assert.Equal(0f, Game.Player.transform.position.x);
	}

	[Fact]
	public void PunchRule_AnEnemyBehindOrASecondInContactNeitherStopsTheDashNorGivesMp() {
		Game.Play();
		// One enemy sits behind at x 1.4 while the dash goes left, and two sit together at -3.
		Mod behind = Game.Enemy(2, 1.4f), ahead = Game.Enemy(2, -3), beside = Game.Enemy(2, -3);
		Game.Wait(0.02f);
		Game.Click("PunchLeft");
		Game.WaitUntil(() => ahead.isDead || beside.isDead, 0.5f);
		Assert.False(behind.isDead);
		// MP reads 3 after the kill, which is a single punch's worth even though two enemies were
		// in contact.
		Assert.Equal(3f, Game.Player.PlayerMP);
	}

	[Fact]
	public void Skills_KamehaHurtsEnemiesInFrontPushesBackThoseBehindAndVanishes() {
		Game.Play();
		Game.Wait(1.1f);
		Mod front = Game.Enemy(0, -3), behind = Game.Enemy(2, 3);
		Game.Wait(0.02f);
		// With no MP the press is refused, so Scenes.Click is asserted false instead of going
		// through Game.Click.
		Assert.False(Scenes.Click("KamehaLeft"));
		// 60 MP is enough to fire, and firing uses all of it, as the 0 MP assert shows.
		Game.Player.AddMP(60);
		Game.Wait(0.02f);
		Game.Click("KamehaLeft");
		Assert.True(front.isDead);
		// The enemy behind at x 3 is pushed out to between 5.5 and 5.8.
		Assert.InRange(behind.transform.position.x, 5.5f, 5.8f);
		Assert.Equal(0f, Game.Player.PlayerMP);
		GameObject kameha = GameObject.FindGameObjectsWithTag("SkillKameha")[0];
		// A beam fired left has an x scale of -1; !kameha relies on Unity's overloaded null check
		// to detect that the beam was destroyed.
		Assert.Equal(-1f, kameha.transform.localScale.x);
		Game.WaitUntil(() => !kameha, 2);
		Game.Player.AddMP(60);
		Mod fresh = SpawnAt(Game.Controller.Score);
		// The fresh spawn may be on either side, so the matching button is picked from its x.
		Game.Click(fresh.transform.position.x > 0 ? "KamehaRight" : "KamehaLeft");
		Assert.True(fresh.isDead);
	}

	[Fact]
	public void SkillRule_BigBallNeedsTheSecondFormAndAFullBarAndChuongWaitsHalfASecond() {
		Game.Play();
		Game.Wait(0.6f);
		// Two calls back to back leave only one SkillChuong.
		Game.Player.Chuong();
		Game.Player.Chuong();
		Assert.Single(GameObject.FindGameObjectsWithTag("SkillChuong"));
		Mod boss = Game.Enemy(-1, 5);
		Game.Player.AddMP(100);
		Game.Wait(0.02f);
		// A full bar alone leaves BigBall refused; after the Z key and a second refill the click
		// works and kills the boss.
		Assert.False(Scenes.Click("BigBall"));
		Game.Key(KeyCode.Z);
		Game.Player.AddMP(100);
		Game.Wait(0.02f);
		Game.Click("BigBall");
		Assert.True(boss.isDead);
	}

	[Fact]
	public void Transform_ButtonShowsAtFiftyAndTransformUpHurtsEveryEnemy() {
		Game.Play();
		Mod switcher = Game.Enemy(0, 5);
		Game.Wait(0.02f);
		Assert.False(Game.Shown("InGameCanvas/TransformUp"));
		// The button is hidden at score 0 and appears at 50, and the transform kills the switcher
		// at x 5.
		Game.Controller.Score = 50;
		Game.Wait(0.02f);
		Game.Click("TransformUp");
		Assert.Equal(2, Game.Player.currentTransform);
		Assert.True(switcher.isDead);
		Assert.False(Game.Shown("InGameCanvas/TransformUp"));
		// At score 50 the button stays hidden after 1.1 s, and a score of 150 brings it back for
		// form 3.
		Game.Wait(1.1f);
		Assert.False(Game.Shown("InGameCanvas/TransformUp"));
		Game.Controller.Score = 150;
		Game.Wait(0.02f);
		Game.Click("TransformUp");
		Assert.Equal(3, Game.Player.currentTransform);
	}

	[Fact]
	public void PlayerHurt_DefenceLowersDamageTheBarFollowsAndZeroHpEndsTheGame() {
		Game.Play();
		// A defence of 3 turns 10 damage into 7, so the HP text reads 93.0 and the bar 0.93; a
		// defence of 20 absorbs a 10 hit entirely.
		Game.Player.AbortHP(3);
		Game.Player.PlayerHurt(10);
		Game.Wait(0.02f);
		Assert.Equal("93.0", Game.Text("HUD/HP"));
		Assert.Equal(0.93f, Game.At("Player/HPBar").transform.localScale.x, 3);
		Game.Player.AbortHP(20);
		Game.Player.PlayerHurt(10);
		Assert.Equal(93f, Game.Player.PlayerHP);
		// 200 damage ends the run: the player is dead, the state is GAMEOVER and the bar is empty.
		// Half a second later the body rests just below y 0, and soundPunch appears exactly once
		// in the whole output.
		Game.Player.PlayerHurt(200);
		Assert.True(Game.Player.isDead);
		Assert.Equal(GameStates.GAMEOVER, Game.State);
		Assert.Equal(0f, Game.At("Player/HPBar").transform.localScale.x);
		Game.Wait(0.5f);
		Assert.InRange(Game.Player.transform.position.y, -0.2f, -0.01f);
		Assert.Single(Game.Output.Split('\n'), line => line.StartsWith("[sound] soundPunch"));
	}

	[Fact]
	public void PlayerStats_HpAndMpKeepToTheirMaximaAndTheStatsPanelShowsDefenceAndBlock() {
		Game.Play();
		PlayerBehaviour player = Game.Player;
		// Adding 150 MP stops at 100. Raising the maxima by 20 and 10 lets HP reach 120, but MP
		// stays at 100.
		player.AddMP(150);
		player.MaxHPMP(20, 10);
		player.AddHP(50);
		Assert.Equal(120f, player.PlayerHP);
		Assert.Equal(100f, player.PlayerMP);
		// The block percent is read from PlayerPrefs and the defence from AbortHP, and both are
		// written into the stats panel.
		PlayerPrefs.SetFloat("BlockPercent", 25);
		player.AbortHP(2);
		player.PrintPlayerStats();
		Assert.Equal("2", Game.Text("Stats/Defense/Text"));
		Assert.Equal("25", Game.Text("Stats/Block/Text"));
	}

	[Fact]
	public void Score_WavesRiseEveryFiftyTheComboEndsWhenHurtAndGoldIsSavedAtOnce() {
		Game.Play();
		for (int kill = 1; kill <= 100; kill++) {
			Game.Controller.AddScore();
			Game.Wait(0.02f);
			// The wave is 1 + kills / 50 with integer division: 49 kills read Wave 1, 50 read Wave
			// 2 and 100 read Wave 3.
			Assert.Equal("Wave " + (1 + kill / 50), Game.Text("HUD/Wave"));
		}
		Game.Controller.AddCombo();
		Game.Controller.AddCombo();
		Game.Wait(0.02f);
		Assert.Equal("2", Game.Text("InGameCanvas/ComboGroup/Combo"));
		Game.Player.PlayerHurt(1);
		// Any hurt hides the combo group.
		Assert.False(Game.Shown("InGameCanvas/ComboGroup"));
		Game.Controller.AddGold(4);
		// Gold is already in PlayerPrefs when AddGold returns, with no frame run.
		Assert.Equal(4, PlayerPrefs.GetInt("Gold"));
	}
}
