/*
 * Exercises what surrounds a run in the game scene: the game-over results and replay, the
 * best-score rule, the interstitial schedule over several deaths, buying a life and the flash, the
 * exit box, the leaderboard and more-apps buttons, sounds, side markers, camera shake and the
 * background reset. Each death goes through Die. Results are read from UI text and from the
 * console lines captured in Game.Output. Because that output builds up over the whole test, counts
 * taken from it are running totals.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	static void Die() {
		// 500 damage is well over the 100 HP a run starts with, so one call always ends the run.
		Game.Player.PlayerHurt(500);
	}

	[Fact]
	public void GameOver_ResultsAfterThreeSecondsANewBestAndReplayResetsTheRun() {
		Game.Play();
		Game.Controller.Score = 120;
		for (int hit = 0; hit < 15; hit++) {
			Game.Controller.AddCombo();
		}
		Die();
		// The results are still hidden at 2.9 s and shown by 3.1 s.
		Game.Wait(2.9f);
		Assert.False(Game.Shown("GameOver/Results"));
		Game.Wait(0.2f);
		Assert.Equal("120", Game.Text("GameOver/Results/Score"));
		Assert.Equal("15", Game.Text("GameOver/Results/BestCombo"));
		// The final score is score plus best combo, 120 + 15 = 135. With no saved best it becomes
		// the new best, and soundBest plays once.
		Assert.Equal("135", Game.Text("GameOver/Results/Final"));
		Assert.Equal("135", Game.Text("GameOver/Results/Best"));
		Assert.True(Game.Shown("GameOver/Results/NewBest"));
		Assert.NotEqual("", Game.Text("GameOver/Results/Tip"));
		Assert.Single(Regex.Matches(Game.Output, "soundBest"));
		Game.Click("Replay");
		Assert.True(Game.Shown("Tutorial"));
		Assert.Equal(0, Game.Controller.Score);
		Assert.Equal(100f, Game.Player.PlayerHP);
		Assert.Empty(Game.Enemies());
		Assert.False(Game.Shown("GameOver/Results"));
	}

	[Fact]
	public void GameOverRule_TheBestCountsScorePlusCombo() {
		Game.Play();
		// The saved best of 125 is beaten by 120 + 10 = 130, though not by the score alone.
		PlayerPrefs.SetInt("Score", 125);
		Game.Controller.Score = 120;
		for (int hit = 0; hit < 10; hit++) {
			Game.Controller.AddCombo();
		}
		Die();
		Game.Wait(3.1f);
		Assert.Equal("130", Game.Text("GameOver/Results/Best"));
		Assert.True(Game.Shown("GameOver/Results/NewBest"));
	}

	[Fact]
	public void GameOverRule_AnInterstitialFollowsDeathsOneTwoFourFiveAndSevenFromStartAppWhenTheOthersHaveNone() {
		Game.Play();
		// adsAfter holds the running count of ad-show lines after each of the eight deaths.
		int[] adsAfter = new int[8];
		for (int death = 0; death < 8; death++) {
			Die();
			Game.Wait(0.6f);
			adsAfter[death] = Regex.Matches(Game.Output, @"\[StartApp\] showAd").Count;
			Game.Controller.GoToTutorial();
			Game.Wait(0.02f);
			Game.Click("Play");
		}
		// The count rises after deaths 1, 2, 4, 5 and 7, while the other two providers report no
		// interstitial.
		Assert.Equal(new[] { 1, 2, 2, 3, 4, 4, 5, 5 }, adsAfter);
		Assert.Contains("[AdMob] interstitial loaded: false", Game.Output);
		Assert.Contains("[Chartboost] hasInterstitial Default: false", Game.Output);
	}

	[Fact]
	public void BuyLifeSpendsTheLifeCostAndFlashLightFadesInAndOut() {
		Game.Play();
		Game.Controller.AddGold(7);
		Die();
		Game.Wait(3.1f);
		// Buying a life costs 5 of the 7 gold.
		Game.Click("BuyLife");
		Assert.Equal(2, PlayerPrefs.GetInt("Gold"));
		Image light = Game.At("FLight").GetComponent<Image>();
		// The flash is above 0.4 alpha at 0.1 s and below 0.05 by 0.3 s.
		Game.Controller.FlashLight();
		Game.Wait(0.1f);
		Assert.True(light.color.a > 0.4f);
		Game.Wait(0.2f);
		Assert.True(light.color.a < 0.05f);
	}

	[Fact]
	public void ExitBox_ExitOrTheAndroidBackKeyShowItNoClosesItYesQuits() {
		Game.Start("game");
		Game.Click("Exit");
		Assert.True(Game.Shown("PopUp/ExitGameBox"));
		Game.Click("No");
		Assert.False(Game.Shown("PopUp/ExitGameBox"));
		// Escape does nothing off Android. On Android it opens the box, and after Yes, RunFrame
		// returns false.
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Shown("PopUp/ExitGameBox"));
		Application.platform = RuntimePlatform.Android;
		Game.Key(KeyCode.Escape);
		Assert.True(Game.Shown("PopUp/ExitGameBox"));
		Assert.True(Scenes.Click("Yes"));
		Assert.False(EngineHost.RunFrame());
	}

	[Fact]
	public void Leaderboard_SignsInReportsTheSavedBestAndShowsTheBoard() {
		Game.Start("game");
		// The saved best of 135 is what the leaderboard report carries.
		PlayerPrefs.SetInt("Score", 135);
		Game.Click("Leaderboard");
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("[PlayGames] leaderboard YOUR_LEADERBOARD_ID: best 135", Game.Output);
	}

	[Fact]
	public void MoreApps_ShowsChartboostsMoreAppsPage() {
		Game.Start("game");
		Game.Click("MoreApps");
		Assert.Contains("[Chartboost] showMoreApps Default", Game.Output);
	}

	[Fact]
	public void Sounds_EachGameSoundPlaysItsClipAndTheSoundButtonPlaysUnlessMuted() {
		Game.Start("game");
		SoundController.PlaySound(soundsGame.die);
		SoundController.PlaySound(soundsGame.laugh);
		// Twenty plays are enough for both hurt clips to show up in the output.
		for (int i = 0; i < 20; i++) {
			SoundController.PlaySound(soundsGame.hurt);
		}
		Assert.Contains("[sound] soundDie", Game.Output);
		Assert.Contains("[sound] soundLaugh", Game.Output);
		Assert.Contains("[sound] soundHurt1", Game.Output);
		Assert.Contains("[sound] soundHurt2", Game.Output);
		Game.Wait(1);
		// The press at screen point (736, 432) plays the button sound; after the volume is set to
		// 0, the same press logs a stopped clip instead.
		EngineHost.PressMouse(0, new Vector3(736, 432, 0));
		Game.Wait(0.02f);
		Assert.Contains("[sound] button", Game.Output);
		Assert.Equal(1f, AudioListener.volume);
		AudioListener.volume = 0;
		EngineHost.PressMouse(0, new Vector3(736, 432, 0));
		Game.Wait(0.02f);
		Assert.Contains("[sound stopped] button", Game.Output);
	}

	[Fact]
	public void SideMarkers_LightWhileAnEnemyIsInTheirZone() {
		Game.Start("game");
		// An enemy at x -6 lights only the left marker, and once moved to x 6 it lights only the
		// right one.
		Mod mod = Game.Enemy(2, -6);
		Game.Wait(0.04f);
		Assert.True(Game.Shown("NaviLeft/On"));
		Assert.False(Game.Shown("NaviRight/On"));
		mod.transform.position = new Vector3(6, 0, 0);
		Game.Wait(0.04f);
		Assert.False(Game.Shown("NaviLeft/On"));
		Assert.True(Game.Shown("NaviRight/On"));
	}

	[Fact]
	public void CameraShakesOnDeathAndEachRunShowsOneBackgroundWithLayersBackAtTheirStart() {
		Game.Play();
		Transform camera = Game.At("Main Camera").transform;
		Vector3 rest = camera.position;
		Die();
		Game.Wait(0.02f);
		// The shake moves the camera's x on the next frame and is over 0.3 s later.
		Assert.NotEqual(rest.x, camera.position.x);
		Game.Wait(0.3f);
		Assert.Equal(rest.x, camera.position.x);
		Transform layer = Game.At("Background").transform;
		// The layer is moved by hand so that the Replay reset to x 0 can be seen; afterwards
		// exactly one child background is active.
		layer.position = new Vector3(5, 0, 0);
		Game.Wait(2.8f);
		Game.Click("Replay");
		Assert.Equal(0f, layer.position.x);
		Assert.Single(layer.Cast<Transform>(), background => background.gameObject.activeSelf);
	}
}
