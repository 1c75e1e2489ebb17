// The start: plays the engine's part. It registers the scene builders, starts at the splash scene
// and runs the frames that each command typed on standard input asks for (see README.md).
// PlayerPrefs are kept in playerprefs.txt in the working folder, or at the path given as argument.
using System;
using System.Globalization;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		EngineHost.SetPlayerPrefsFile(args.Length > 0 ? args[0] : "playerprefs.txt");
		Scenes.Register();
		Application.LoadLevel("splash");
		bool running = EngineHost.RunFrame();
		string line;
		while (running && (line = Console.ReadLine()) != null) {
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (word.Length == 0 ? "" : word[0]) {
				case "wait":
					running = Scenes.Wait(float.Parse(word[1], CultureInfo.InvariantCulture));
					break;
				case "click":
					Scenes.Click(word[1]);
					running = EngineHost.RunFrame();
					break;
				case "key":
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
					running = EngineHost.RunFrame();
					break;
				case "mouse":
					EngineHost.PressMouse(int.Parse(word[1]), new Vector3(float.Parse(word[2], CultureInfo.InvariantCulture), float.Parse(word[3], CultureInfo.InvariantCulture), 0));
					running = EngineHost.RunFrame();
					break;
				case "show":
					Scenes.Show();
					break;
				case "quit":
					running = false;
					break;
				case "":
					break;
				default:
					Console.WriteLine("commands: wait S, click NAME, key NAME, mouse B X Y, show, quit");
					break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("can't read \"" + line + "\": " + e.Message);
			}
		}
		Application.Quit();
	}
}
