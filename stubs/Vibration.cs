// Stand-in for the device's vibration motor: prints one line for each call.
public static class Vibration {
	public static void Vibrate(long milliseconds) {
		System.Console.WriteLine("[vibrate] " + milliseconds + " ms");
	}
}
