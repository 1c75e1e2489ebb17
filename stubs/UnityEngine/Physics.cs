// Stand-in for the Unity engine's physics and camera (UnityEngine): axis-aligned 2D boxes, bodies
// moved by velocity and gravity, trigger and collision messages, and a 3D box for screen rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
		Vector2 Center { get { return (Vector2)transform.position + offset; } }

		internal bool Overlaps(Collider2D other) {
			Vector2 d = Center - other.Center;
			return Math.Abs(d.x) < HalfSize.x + other.HalfSize.x && Math.Abs(d.y) < HalfSize.y + other.HalfSize.y;
		}

		/// <summary>
		/// Where this collider's body, moved from the position given into the other collider, rests
		/// touching it: on the axis it came in along, or where it was if it already overlapped.
		/// </summary>
		internal Vector3 RestAgainst(Collider2D other, Vector3 from) {
			Vector2 reach = HalfSize + other.HalfSize, d = (Vector2)from + offset - other.Center;
			if (Math.Abs(d.y) >= reach.y) {
				from.y = other.Center.y + Math.Sign(d.y) * reach.y - offset.y;
			} else if (Math.Abs(d.x) >= reach.x) {
				from.x = other.Center.x + Math.Sign(d.x) * reach.x - offset.x;
			}
			return from;
		}

		internal float DistanceTo(Vector2 point) {
			float dx = Math.Max(Math.Abs(point.x - Center.x) - HalfSize.x, 0), dy = Math.Max(Math.Abs(point.y - Center.y) - HalfSize.y, 0);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 HalfSize { get { return size * 0.5f; } }
	}

	/// <summary>A body of mass 1, moved by its velocity and gravity at each physics step.</summary>
	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public Vector2 velocity;
		internal Vector2 force;

		/// <summary>Pushes the body during the next physics step.</summary>
		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

		static List<Collider2D> Colliders() {
			return EngineHost.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
		}

		/// <summary>The enabled colliders of active objects that touch the circle.</summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			return Colliders().Where(c => c.DistanceTo(point) <= radius).ToArray();
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D for
		/// overlaps where either collider is a trigger, and OnCollisionEnter2D where neither is; a
		/// body that runs into a solid collider with no body of its own stops touching it, so that
		/// while it rests there it stays in contact: one landing, one OnCollisionEnter2D.
		/// </summary>
		internal static void Step(float dt) {
			Dictionary<Rigidbody2D, Vector3> before = new Dictionary<Rigidbody2D, Vector3>();
			foreach (Rigidbody2D body in EngineHost.Live().SelectMany(g => g.components.OfType<Rigidbody2D>())) {
				before[body] = body.transform.position;
				body.velocity = body.velocity + (gravity * body.gravityScale + body.force) * dt;
				body.force = Vector2.zero;
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}
			List<Collider2D> all = Colliders();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) {
						continue;
					}
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					now.Add(pair);
					bool entered = !contacts.Contains(pair);
					if (a.isTrigger || b.isTrigger) {
						if (entered) {
							Send(a, b, "OnTriggerEnter2D");
						}
						Send(a, b, "OnTriggerStay2D");
						continue;
					}
					if (entered) {
						EngineHost.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						EngineHost.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
					Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
					Rigidbody2D moving = bodyA == null ? bodyB : bodyB == null ? bodyA : null;
					if (moving != null && before.ContainsKey(moving)) {
						moving.transform.position = (moving == bodyA ? a : b).RestAgainst(moving == bodyA ? b : a, before[moving]);
						moving.velocity = Vector2.zero;
					}
				}
			}
			foreach (Tuple<Collider2D, Collider2D> pair in contacts) {
				if (!now.Contains(pair) && all.Contains(pair.Item1) && all.Contains(pair.Item2) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) {
					Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
				}
			}
			contacts = now;
		}

		static void Send(Collider2D a, Collider2D b, string message) {
			EngineHost.SendToObject(a.gameObject, message, b);
			EngineHost.SendToObject(b.gameObject, message, a);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
	}

	public class Collider : Component {
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Whether the ray meets the box within the distance, and where.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 min = transform.position + center - size * 0.5f, max = min + size;
			float near = 0, far = maxDistance;
			for (int axis = 0; axis < 3; axis++) {
				float o = ray.origin[axis], d = ray.direction[axis];
				if (d == 0) {
					if (o < min[axis] || o > max[axis]) {
						return false;
					}
					continue;
				}
				float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) {
					return false;
				}
			}
			hitInfo.distance = near;
			hitInfo.point = ray.origin + ray.direction * near;
			return true;
		}
	}

	/// <summary>
	/// An orthographic camera over a screen of 800 x 480 pixels, 48 pixels to a world unit, the
	/// screen's centre at the camera's x and y.
	/// </summary>
	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject tagged = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault();
				return tagged == null ? null : tagged.GetComponent<Camera>();
			}
		}

		/// <summary>A ray along +z from the world point under the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 eye = transform.position;
			return new Ray(new Vector3(eye.x + (position.x - 400) / 48f, eye.y + (position.y - 240) / 48f, eye.z), Vector3.forward);
		}
	}
}
