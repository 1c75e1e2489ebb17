// Stand-in for the Unity engine (UnityEngine): objects, components and the scene graph, written from
// what the game's scripts call. The player loop that drives them is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>Base of everything in a scene. A destroyed object compares equal to null and is false.</summary>
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) {
			return EngineHost.Clone((GameObject)original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return EngineHost.Clone((GameObject)original, position, rotation);
		}
		public static void Destroy(Object obj, float t = 0f) {
			EngineHost.Destroy((GameObject)obj, t);
		}
		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}
		/// <summary>Components of the type on active objects, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			Object[] found = EngineHost.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Attach(new Transform());
			EngineHost.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) {
				EngineHost.Activated(this);
			}
		}

		/// <summary>The first component of the type, subclasses included.</summary>
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = (T)Attach(new T());
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy && EngineHost.scene.Contains(this)) {
				EngineHost.Wake(behaviour);
			}
			return component;
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) {
			return EngineHost.Live().FirstOrDefault(g => g.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineHost.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		/// <summary>Called on the copy of a component that Instantiate made, to unshare its own state.</summary>
		internal virtual void Cloned() {}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Script base. The engine calls its Awake, OnEnable, Start, FixedUpdate, Update and physics
	/// messages by name, private ones too.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Calls the method by name after the delay in scaled time, even on an inactive object.</summary>
		public void Invoke(string methodName, float time) {
			EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = methodName, due = EngineHost.clock + time });
		}
		public void CancelInvoke(string methodName) {
			EngineHost.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}
		public Coroutine StartCoroutine(IEnumerator routine) {
			EngineHost.StartRoutine(this, routine);
			return new Coroutine();
		}
		public static void print(object message) {
			Debug.Log(message);
		}
	}

	/// <summary>Position, scale and rotation. World positions add the parents' positions; scale and rotation do not move children.</summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		/// <summary>A child by name, or by a path such as "a/b", active or not.</summary>
		public Transform Find(string path) {
			Transform found = this;
			foreach (string part in path.Split('/')) {
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null) {
					return null;
				}
			}
			return found;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>Turns the forward axis toward the point (yaw, then pitch).</summary>
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			double yaw = Math.Atan2(d.x, d.z) / 2, pitch = Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
			localRotation = new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
				(float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	public sealed class Coroutine {}

	/// <summary>Yielded by a coroutine: resumes it after the time, in scaled time.</summary>
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
