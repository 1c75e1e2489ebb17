// Stand-in for the OneSignal push notification SDK. No notification ever arrives; starting it
// prints one line.
using System;

public class OSNotificationOpenedResult {}

public class OneSignal {
	public static Builder StartInit(string appId, string googleProjectNumber) { return new Builder(); }

	public class Builder {
		public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { return this; }
		public void EndInit() { Console.WriteLine("[OneSignal] push notifications started"); }
	}
}
