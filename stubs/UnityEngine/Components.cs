// Stand-in for the Unity engine's animation, audio, UI and social components (UnityEngine,
// UnityEngine.UI, UnityEngine.SocialPlatforms, UnityEngine.Advertisements). There is no renderer or
// speaker: an animator keeps its parameters and plays no clips, a sound prints a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	/// <summary>Keeps the parameters it is given. It plays no clips, so no state is current.</summary>
	public class Animator : Behaviour {
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { return parameters.ContainsKey(name) && parameters[name]; }
		public void Play(int stateNameHash) {}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		internal override void Cloned() { parameters = new Dictionary<string, bool>(parameters); }
	}

	public struct AnimatorStateInfo {
		public bool IsName(string name) { return false; }
	}

	/// <summary>A named blank placeholder for a sound.</summary>
	public class AudioClip : Object {}

	/// <summary>Stands in for the speaker: each call prints one line naming the clip.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
		public void Play() { Console.WriteLine("[sound] " + clip.name); }
		public void Stop() { Console.WriteLine("[sound stopped] " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	/// <summary>Hands on to the active social platform.</summary>
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void Invoke() {
				foreach (Action call in listeners.ToList()) {
					call();
				}
			}
		}
	}
}

namespace UnityEngine.Advertisements {

	/// <summary>Placeholder: GameController imports this namespace and calls nothing in it.</summary>
	public static class Advertisement {}
}
