// Stand-in for the Google Analytics plug-in: a script whose static instance is set while one is
// alive in the scene. LogScreen prints the screen it logs.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake() {
		instance = this;
	}

	public void LogScreen(string title) {
		System.Console.WriteLine("[Analytics] screen: " + title);
	}
}
