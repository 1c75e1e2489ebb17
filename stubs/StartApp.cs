// Stand-in for the StartApp ad SDK. It holds no ads; each call prints one line.
using System;

namespace StartApp {

	public static class StartAppWrapper {
		public static void init() { Console.WriteLine("[StartApp] init"); }
		public static void showSplash() { Console.WriteLine("[StartApp] showSplash"); }
		public static void showAd() { Console.WriteLine("[StartApp] showAd"); }
		public static void loadAd() { Console.WriteLine("[StartApp] loadAd"); }
	}
}
