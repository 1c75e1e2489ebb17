/*
 * Exercises the boss duel. StartDuel starts a game, puts a boss to the fighter's right and dashes
 * into it until the state becomes BOSSFIGHT. WinDuel then keeps pressing the side named by the tag
 * of the lowest punch still at or above the PunchCheck line until the state leaves BOSSFIGHT. The
 * tests start from StartDuel, or from the guide path in StartTests, and check the duel screen, the
 * punch count, the boss bar, MP, the stun and the state after a win, a wrong press, a missed punch
 * or a higher score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DuelTests {

	static GameObject[] Punches() {
		// Both tags are counted, so the length is the duel's whole punch set, and an empty result
		// means no punch object is left in the scene.
		return GameObject.FindGameObjectsWithTag("PunchLeft").Concat(GameObject.FindGameObjectsWithTag("PunchRight")).ToArray();
	}

	/// <summary>The lowest punch still at or above PunchCheck's line.</summary>
	static GameObject Lowest() {
		float line = Game.Find<PunchCheck>().transform.position.y;
		// Punches below the line are skipped, so once one slips past, the next one at or above the
		// line is chosen; the result is null when none is left.
		return Punches().Where(p => p.transform.position.y >= line).OrderBy(p => p.transform.position.y).FirstOrDefault();
	}

	/// <summary>In the game at that score, the fighter dashes into a boss beside it: the duel starts on contact.</summary>
	static Mod StartDuel(float score = 0) {
		Game.Play();
		Game.Controller.Score = score;
		// Prefab -1 is the boss, placed to the right at x 2.2, which is the side the following
		// PunchRight click dashes to.
		Mod boss = Game.Enemy(-1, 2.2f);
		// This one short wait lets the boss's Start run before the dash begins.
		Game.Wait(0.02f);
		Game.Click("PunchRight");
		Game.WaitUntil(() => Game.State == GameStates.BOSSFIGHT, 1);
		return boss;
	}

	/// <summary>Once the punches are in place and presses count (0.2 s), presses the side of the lowest until the duel ends.</summary>
	internal static void WinDuel() {
		Game.Wait(0.3f);
		Game.WaitUntil(() => {
			GameObject lowest = Lowest();
			if (lowest != null && Game.State == GameStates.BOSSFIGHT) {
				// Scenes.Click is used rather than Game.Click, so a refused press doesn't fail the
				// test, and the frames advance inside WaitUntil's loop.
				Scenes.Click(lowest.tag);
			}
			return Game.State != GameStates.BOSSFIGHT;
		}, 5);
	}

	[Fact]
	public void BossDuel_ClearingEveryPunchHurtsTheBossGivesMpAndTheGameGoesOn() {
		Mod boss = StartDuel();
		// Time is all but frozen while the duel runs.
		Assert.True(Time.timeScale < 0.001f);
		Game.Wait(0.3f);
		Assert.True(Game.Shown("BostFightScreen"));
		Assert.Equal(6, Punches().Length);
		WinDuel();
		Assert.Equal(GameStates.INGAME, Game.State);
		// One won duel leaves the boss bar at two thirds of its width.
		Assert.Equal(2f / 3, boss.HpObject.transform.localScale.x, 3);
		Assert.Equal(3f, Game.Player.PlayerMP);
		Assert.Empty(Punches());
	}

	[Fact]
	public void BossDuelRule_AWrongPressLosesWithAStunAndTheGameGoesOn() {
		Mod boss = StartDuel();
		Game.Wait(0.3f);
		// The press goes to the side opposite the lowest punch's tag, so it is always wrong.
		Scenes.Click(Lowest().tag == "PunchLeft" ? "PunchRight" : "PunchLeft");
		Game.Wait(0.02f);
		Assert.Equal(GameStates.INGAME, Game.State);
		Assert.Equal(1f, boss.HpObject.transform.localScale.x);
		Assert.True(Game.At("Player/SS1").GetComponent<Animator>().GetBool("isStun"));
	}

	[Fact]
	public void BossDuelRule_APunchPassingTheLineLoses() {
		Mod boss = StartDuel();
		Game.WaitUntil(() => Game.State == GameStates.INGAME, 3);
		Assert.Equal(1f, boss.HpObject.transform.localScale.x);
	}

	[Fact]
	public void BossDuelRule_MorePunchesAtHigherScores() {
		StartDuel(60);
		Game.Wait(0.2f);
		Assert.Equal(8, Punches().Length);
	}

	[Fact]
	public void BossDuelRule_InTheGuideALostDuelShowsBadJobAndGuideBossShowsTheDuelScreen() {
		StartTests.ToBossLesson();
		Game.WaitUntil(() => Game.State == GameStates.GUIDE, 3);
		Game.WaitUntil(() => Game.Shown("GuideCanvas/BadJob"), 2);
		Game.Controller.GoToGuideBossFight();
		Game.Wait(0.02f);
		Assert.True(Game.Shown("BostFightScreen"));
	}
}
