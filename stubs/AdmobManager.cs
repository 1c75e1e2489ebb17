// Stand-in for the AdMob wrapper that GameController calls. It reaches no ad network, so its
// interstitial never loads. Each call prints one line.
using System;

public class AdmobManager {
	public static AdmobManager Admob = new AdmobManager();
	public InterstitialAd interstitial = new InterstitialAd();

	/// <summary>Replaces the interstitial with a new one.</summary>
	public void RequestInterstitial() {
		Console.WriteLine("[AdMob] RequestInterstitial");
		interstitial = new InterstitialAd();
	}

	public class InterstitialAd {
		public bool IsLoaded() {
			Console.WriteLine("[AdMob] interstitial loaded: false");
			return false;
		}
		public void Show() { Console.WriteLine("[AdMob] show interstitial"); }
		public void Destroy() { Console.WriteLine("[AdMob] destroy interstitial"); }
	}
}
