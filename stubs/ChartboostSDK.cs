// Stand-in for the Chartboost ad SDK. It holds no ads: nothing is ever cached from a network, so
// hasInterstitial is false. Each call prints one line.
using System;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation();
		public override string ToString() { return "Default"; }
	}

	public static class Chartboost {
		public static void cacheMoreApps(CBLocation location) { Console.WriteLine("[Chartboost] cacheMoreApps " + location); }
		public static void cacheInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] cacheInterstitial " + location); }
		public static bool hasInterstitial(CBLocation location) {
			Console.WriteLine("[Chartboost] hasInterstitial " + location + ": false");
			return false;
		}
		public static void showInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] showInterstitial " + location); }
		public static void showMoreApps(CBLocation location) { Console.WriteLine("[Chartboost] showMoreApps " + location); }
	}
}
