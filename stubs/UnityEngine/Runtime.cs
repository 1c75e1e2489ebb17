// Stand-in for the Unity engine's runtime services (UnityEngine): time, input, application,
// PlayerPrefs and the debug log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	/// <summary>A frame is 0.02 s of real time; deltaTime is that scaled by timeScale.</summary>
	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get { return EngineHost.FrameSeconds * timeScale; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { C, V, X, Z, LeftArrow, RightArrow, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
	}

	/// <summary>What the host pressed for this frame. There is no touch screen.</summary>
	public static class Input {
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly bool[] buttons = new bool[3];

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons[button]; }
		public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("No touch " + index + ": touchCount is 0."); }

		internal static void Clear() {
			keys.Clear();
			Array.Clear(buttons, 0, buttons.Length);
		}
	}

	public enum RuntimePlatform { LinuxEditor, Android }

	public static class Application {
		/// <summary>A desktop value; the host or a test may set Android.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
		public static bool isEditor { get { return true; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The scene is replaced at the end of the frame, or before the next one when called between frames.</summary>
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

		/// <summary>Saves PlayerPrefs and ends the host's run.</summary>
		public static void Quit() {
			PlayerPrefs.Save();
			EngineHost.quit = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
	}

	/// <summary>Saved settings, kept in a plain text file (key, kind and value on a line, tab-separated).</summary>
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, object> values;

		internal static void Open(string path) {
			file = path;
			values = null;
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (file != null && File.Exists(file)) {
						foreach (string[] entry in File.ReadAllLines(file).Select(l => l.Split('\t'))) {
							values[entry[0]] = entry[1] == "int" ? int.Parse(entry[2]) : entry[1] == "float" ? float.Parse(entry[2], CultureInfo.InvariantCulture) : (object)entry[2];
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue) {
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save() {
			if (file != null) {
				File.WriteAllLines(file, Values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string")
					+ "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
			}
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
