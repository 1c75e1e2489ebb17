/*
 * Exercises the shop scene reached from the start screen: prices and labels, buying with gold, one
 * Selected mark per group, the message box, free items given for a rating or a like, and the
 * companion chosen there. OpenShop stores a gold balance in a fresh game's PlayerPrefs before the
 * Shop click, and the shop shows that balance when it loads. Ownership is kept as the PlayerPrefs
 * strings "true" and "false" keyed by item name, and several tests write these directly to skip a
 * purchase.
 */
using UnityEngine;
using Xunit;

public class ShopTests {

	/// <summary>The start screen's Shop button with that much gold saved.</summary>
	static void OpenShop(int gold) {
		Game.Start("game");
		// Gold is set after Start has cleared PlayerPrefs and before the shop loads.
		PlayerPrefs.SetInt("Gold", gold);
		Game.Click("Shop");
		Assert.Equal("shop", Application.loadedLevelName);
	}

	[Fact]
	public void Shop_BuyingTakesTheGoldOwnsAndSelectsTheItemAndBackReturnsToTheGame() {
		OpenShop(10);
		Assert.Equal("10", Game.Text("StoreController/Gold"));
		Assert.Equal("3", Game.Text("GroupEnergy/Energy/BuyBtn/Text"));
		Assert.Equal("FREE", Game.Text("GroupDeTu/Monk/BuyBtn/Text"));
		// Energy costs 3: the 10 gold drops to 7 both on screen and in PlayerPrefs, and the buy
		// button gives way to the Selected mark.
		Game.Click("Energy/BuyBtn");
		Assert.Equal("7", Game.Text("StoreController/Gold"));
		Assert.Equal(7, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("You have bought successfully!", Game.Text("StoreController/MessageBox/Message"));
		Assert.False(Game.Shown("GroupEnergy/Energy/BuyBtn"));
		Assert.True(Game.Shown("GroupEnergy/Energy/Selected"));
		Game.Click("OK");
		Assert.False(Game.Shown("StoreController/MessageBox"));
		Game.Click("Back");
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void ShopRule_TooLittleGoldBuysNothingAndOneItemIsSelectedPerGroup() {
		OpenShop(4);
		// SuperEnergy costs more than 4, so the purchase is refused and neither the gold nor
		// ownership changes.
		Game.Click("SuperEnergy/BuyBtn");
		Assert.Equal("Opps, you don't have enough Gems", Game.Text("StoreController/MessageBox/Message"));
		Assert.Equal(4, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("false", PlayerPrefs.GetString("SuperEnergy"));
		Game.Click("Energy/BuyBtn");
		// Marking Tiger owned lets a click select it without touching the Energy group. An unowned
		// Dragon leaves Tiger selected; once Dragon is owned it takes over.
		PlayerPrefs.SetString("Tiger", "true");
		Game.Click("GroupDeTu/Tiger");
		Assert.True(Game.Shown("GroupDeTu/Tiger/Selected"));
		Assert.True(Game.Shown("GroupEnergy/Energy/Selected"));
		Game.Click("GroupDeTu/Dragon");
		Assert.Equal("Tiger", PlayerPrefs.GetString("SelectedDeTu"));
		PlayerPrefs.SetString("Dragon", "true");
		Game.Click("GroupDeTu/Dragon");
		Assert.False(Game.Shown("GroupDeTu/Tiger/Selected"));
		Assert.True(Game.Shown("GroupDeTu/Dragon/Selected"));
	}

	[Fact]
	public void ShopRule_AFreeItemIsGivenForARatingOrALike() {
		OpenShop(0);
		// These are the links the rate and like paths open.
		PlayerPrefs.SetString("URL_GAME", "market://game");
		PlayerPrefs.SetString("URL_FACEBOOK", "https://page");
		Game.Click("Monk/BuyBtn");
		// Later closes the rate box without giving the item, while Rate opens the game link, gives
		// the item and closes the box.
		Game.Click("RateBox/Later");
		Assert.Equal("false", PlayerPrefs.GetString("Monk"));
		Game.Click("Monk/BuyBtn");
		Game.Click("Rate");
		Assert.Contains("[open url] market://game", Game.Output);
		Assert.Equal("true", PlayerPrefs.GetString("Monk"));
		Assert.False(Game.Shown("StoreController/RateBox"));
		PlayerPrefs.SetString("Monk", "false");
		Game.Wait(0.02f);
		Game.Click("BuyBtn/Like");
		Game.Click("LikeBox/Like");
		Assert.Contains("[open url] https://page", Game.Output);
		Assert.Equal("true", PlayerPrefs.GetString("Monk"));
	}

	[Fact]
	public void Companion_ASelectedOneIsShownStoresItsBlockRateAndStepsInToBlockAStrike() {
		OpenShop(5);
		// Tiger, bought with the 5 gold, stores a 25 percent block once the game loads; the test
		// then sets 100 so the block is certain.
		Game.Click("Tiger/BuyBtn");
		// This is set before Back so that Play in the loaded game skips the guide.
		PlayerPrefs.SetString("FirstTimeDownload", "DaHien");
		Game.Click("Back");
		DeTu companion = Game.Find<DeTu>();
		Assert.True(companion.Body.activeSelf);
		Assert.Equal(25f, PlayerPrefs.GetFloat("BlockPercent"));
		PlayerPrefs.SetFloat("BlockPercent", 100);
		Game.Click("Play");
		Mod mod = Game.Enemy(2, 2);
		Game.WaitUntil(() => mod.isDead, 2);
		Assert.Equal(100f, Game.Player.PlayerHP);
		// HP stays at 100, and the companion ends one unit left of the enemy it blocked, in its
		// fight animation.
		Assert.Equal(mod.transform.position.x - 1, companion.transform.position.x);
		Assert.True(companion.Body.GetComponent<Animator>().GetBool("isFight"));
	}

	[Fact]
	public void CompanionRule_WithoutACompanionThereIsNoBodyAndTheFreeBlockComesOncePerLife() {
		Game.Play();
		Assert.False(Game.Find<DeTu>().Body.activeSelf);
		// These keys are set mid-run: the first strike is then blocked and the second costs 5 HP,
		// and ResetPlayer stores freeBlock as 1.
		PlayerPrefs.SetString("SelectedDeTu", "Tiger");
		PlayerPrefs.SetInt("randomHPToUseFreeBlock", 101);
		Mod first = Game.Enemy(2, 2);
		Game.WaitUntil(() => first.isDead, 2);
		Assert.Equal(100f, Game.Player.PlayerHP);
		Mod second = Game.Enemy(2, -2);
		Game.WaitUntil(() => second.isDead, 2);
		Assert.Equal(95f, Game.Player.PlayerHP);
		Game.Player.ResetPlayer();
		Assert.Equal(1, PlayerPrefs.GetInt("freeBlock"));
	}
}
