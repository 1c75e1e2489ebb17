/*
 * Exercises the splash scene, the start screen and the guide a new player goes through.
 * ToBossLesson plays the three practice lessons and opens the boss lesson, winning each practice
 * with WinPractice. DuelTests and the guide tests build on these helpers, so the guide's order of
 * lessons and buttons is relied on across files. WinPractice presses toward the first live enemy
 * whenever it is within 2.4 units and the fighter isn't attacking.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests {

	[Fact]
	public void Splash_StartsTheSdksSavesTheLinksAndLoadsTheGameAfterOneSecond() {
		Game.Start("splash");
		Assert.Contains("[StartApp] showSplash", Game.Output);
		Assert.Contains("[OneSignal] push notifications started", Game.Output);
		Assert.Contains("[Analytics] screen: Splash Screen", Game.Output);
		Assert.StartsWith("market://", PlayerPrefs.GetString("URL_GAME"));
		Assert.StartsWith("https://", PlayerPrefs.GetString("URL_FACEBOOK"));
		// The splash is still loaded at 0.9 s, and the game scene is loaded by 1.1 s.
		Game.Wait(0.9f);
		Assert.Equal("splash", Application.loadedLevelName);
		Game.Wait(0.2f);
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void StartScreen_ShowsGoldScoreAndWaveAndSendsANewPlayerIntoTheGuide() {
		Game.Start("game");
		Game.Wait(0.1f);
		Assert.True(Game.Shown("Tutorial"));
		Assert.False(Game.Shown("InGameCanvas"));
		Assert.Equal("Wave 1", Game.Text("HUD/Wave"));
		Assert.Equal("0", Game.Text("HUD/Gold"));
		Game.Click("Play");
		Assert.Equal(GameStates.GUIDE, Game.State);
		Assert.True(Game.Shown("GuideCanvas/StepMod1"));
		// The first Play writes the FirstTimeDownload key, which Game.Play sets itself to skip the
		// guide.
		Assert.True(PlayerPrefs.HasKey("FirstTimeDownload"));
	}

	[Fact]
	public void StartScreenRule_APlayerWhoSawTheGuidePlaysAtOnce() {
		Game.Play();
		Assert.Equal(GameStates.INGAME, Game.State);
		Assert.True(Game.Shown("InGameCanvas"));
		Assert.False(Game.Shown("GuideCanvas"));
	}

	/// <summary>Punches the practice enemy whenever it is in reach, until the round is won or a duel starts.</summary>
	internal static void WinPractice() {
		Game.WaitUntil(() => {
			Mod mod = Array.Find(Game.Enemies(), m => !m.isDead);
			// With no live enemy the distance is set to 9, which is out of reach, so no press is
			// made.
			float way = mod == null ? 9 : mod.transform.position.x - Game.Player.transform.position.x;
			if (Math.Abs(way) < 2.4f && !Game.Player.isAttacking && Game.State == GameStates.GUIDE) {
				// Scenes.Click is used because a press may be refused; the frames advance inside
				// WaitUntil.
				Scenes.Click(way > 0 ? "PunchRight" : "PunchLeft");
			}
			// A won practice shows GoodJob, while the boss practice ends in a duel instead.
			return Game.State == GameStates.BOSSFIGHT || Game.Shown("GuideCanvas/GoodJob");
		}, 12);
	}

	/// <summary>A new player's guide, with the first three practice rounds won.</summary>
	internal static void ToBossLesson() {
		Game.Start("game");
		Game.Click("Play");
		foreach (string lesson in new[] { "StepMod1", "StepMod2", "StepMod3" }) {
			Assert.True(Game.Shown("GuideCanvas/" + lesson));
			Game.Click(lesson + "/Practice");
			Mod mod = Assert.Single(Game.Enemies());
			// Each practice enemy starts 7 units to the right of the fighter.
			Assert.Equal(7f, mod.transform.position.x - Game.Player.transform.position.x);
			WinPractice();
			Game.Click("Next");
		}
		Assert.True(Game.Shown("GuideCanvas/StepBoss"));
		Game.Click("StepBoss/Practice");
		Assert.True(Assert.Single(Game.Enemies()).isBoss);
		WinPractice();
	}

	[Fact]
	public void Guide_FourLessonsEachWithAPracticeThenFinishGuideStartsTheGame() {
		ToBossLesson();
		DuelTests.WinDuel();
		Game.WaitUntil(() => Game.Shown("GuideCanvas/FinishGuide"), 2);
		Game.Click("FinishGuide/Play");
		Assert.Equal(GameStates.INGAME, Game.State);
	}

	[Fact]
	public void GuideRule_BeingHitShowsBadJobAndTryAgainGoesBackToTheLesson() {
		Game.Start("game");
		Game.Click("Play");
		Game.Click("Practice");
		// Left alone, the first practice enemy strikes for 5 HP, and BadJob is shown.
		Game.WaitUntil(() => Game.Shown("GuideCanvas/BadJob"), 6);
		Assert.Equal(95f, Game.Player.PlayerHP);
		Game.Click("TryAgain");
		Assert.True(Game.Shown("GuideCanvas/StepMod1"));
		Assert.False(Game.Shown("GuideCanvas/BadJob"));
	}
}
