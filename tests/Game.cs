using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes as the player and the engine would.</summary>
static class Game {
	static readonly string prefsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fighter-tests-prefs.txt");
	static StringWriter output;

	/// <summary>Loads the scene with empty PlayerPrefs and a seeded Random, and runs its first frame.</summary>
	public static void Start(string scene, int seed = 1) {
		Scenes.Register();
		File.Delete(prefsFile);
		EngineHost.SetPlayerPrefsFile(prefsFile);
		Time.timeScale = 1;
		Application.platform = RuntimePlatform.LinuxEditor;
		AudioListener.volume = 1;
		UnityEngine.Random.InitState(seed);
		Console.SetOut(output = new StringWriter());
		Application.LoadLevel(scene);
		EngineHost.RunFrame();
	}

	/// <summary>The game scene past the start screen, in INGAME, for a player who has seen the guide.</summary>
	public static void Play(int seed = 1) {
		Start("game", seed);
		PlayerPrefs.SetString("FirstTimeDownload", "DaHien");
		Click("Play");
	}

	public static string Output { get { return output.ToString(); } }
	public static GameController Controller { get { return Find<GameController>(); } }
	public static PlayerBehaviour Player { get { return Find<PlayerBehaviour>(); } }
	public static GameStates State { get { return Controller.GetCurrentState(); } }

	public static T Find<T>() { return (T)(object)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static Mod[] Enemies() { return (Mod[])UnityEngine.Object.FindObjectsOfType(typeof(Mod)); }

	/// <summary>An enemy from SpawnMod's prefabs (the boss for -1) placed at x; its Start runs on the next frame.</summary>
	public static Mod Enemy(int prefab, float x) {
		SpawnMod spawn = Find<SpawnMod>();
		GameObject original = prefab < 0 ? spawn.BossPrefabList[0] : spawn.ObstaclePrefabList[prefab];
		return ((GameObject)UnityEngine.Object.Instantiate(original, new Vector3(x, 0, 0), Quaternion.identity)).GetComponent<Mod>();
	}

	/// <summary>The object at the path, "Root/child/...", active or not below an active root; null if there is none.</summary>
	public static GameObject At(string path) {
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		Transform found = root == null || slash < 0 ? (root == null ? null : root.transform) : root.transform.Find(path.Substring(slash + 1));
		return found == null ? null : found.gameObject;
	}

	public static string Text(string path) { return At(path).GetComponent<Text>().text; }
	public static bool Shown(string path) { return At(path) != null && At(path).activeInHierarchy; }

	/// <summary>Clicks the button as the player would and runs the frame after it.</summary>
	public static void Click(string name) {
		Assert.True(Scenes.Click(name), name);
		EngineHost.RunFrame();
	}

	public static void Key(KeyCode key) {
		EngineHost.PressKey(key);
		EngineHost.RunFrame();
	}

	public static void Wait(float seconds) { Scenes.Wait(seconds); }

	/// <summary>Runs frames until the condition holds, for at most the seconds given.</summary>
	public static void WaitUntil(Func<bool> condition, float seconds) {
		for (int frame = 0; frame < seconds * 50 && !condition(); frame++) {
			EngineHost.RunFrame();
		}
		Assert.True(condition(), "condition not reached in " + seconds + " s");
	}
}
