// Stand-in for the Unity engine, written for this project from what its scripts call: it runs their
// messages frame by frame (0.02 s of game time each) with a plain physics step. Nothing is drawn;
// sounds and log lines are printed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// The host's side: the scene, the templates, the input, and one call that runs a frame.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		public static HashSet<string> held = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> last = new HashSet<string>();
		internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
		const float Step = 0.02f, Slack = 0.0001f;

		public static void Clear() {
			scene.Clear(); resources.Clear(); held.Clear(); axes.Clear(); last.Clear();
			doomed.Clear(); routines.Clear(); contacts.Clear();
			Time.time = 0; Time.deltaTime = Step; Time.timeScale = 1;
			Cursor.visible = true; RenderSettings.skybox = null;
		}

		// A template is kept outside the scene: no messages, not found, no contacts.
		public static GameObject Template(string name) {
			var g = new GameObject(name);
			scene.Remove(g);
			return g;
		}

		public static void Frame() {
			for (var fresh = Behaviours(b => !b.awake); fresh.Count > 0; fresh = Behaviours(b => !b.awake)) {
				foreach (var b in fresh) {
					b.awake = true;
					Send(b, "Awake");
					if (b.enabled) Send(b, "OnEnable");
				}
			}
			foreach (var b in Behaviours(b => !b.started && b.enabled)) {
				b.started = true;
				Send(b, "Start");
			}
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				PhysicsStep();
			}
			Each("Update");
			var waiting = routines;
			routines = new List<(MonoBehaviour, IEnumerator, float)>();
			foreach (var r in waiting) {
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) continue;
				if (r.at > Time.time + Slack) routines.Add(r);
				else Resume(r.owner, r.routine);
			}
			foreach (var d in doomed.Where(d => d.at <= Time.time + Slack).ToList()) {
				doomed.Remove(d);
				Kill(d.obj);
			}
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			last = new HashSet<string>(held);
		}

		public static IEnumerable<GameObject> Live() => scene.Where(g => g.activeInHierarchy);

		static List<MonoBehaviour> Behaviours(System.Func<MonoBehaviour, bool> which) =>
			Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(which).ToList();

		static void Each(string message) {
			foreach (var b in Behaviours(b => b.started)) {
				if (b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
			}
		}

		// Messages are found by name, private ones included, as the engine does.
		internal static object Send(Component c, string message, params object[] args) {
			var key = (c.GetType(), message);
			if (!methods.TryGetValue(key, out var m)) {
				methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void SendAll(GameObject g, string message, object arg) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) {
				routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
			}
		}

		static void Kill(Object o) {
			if (o.destroyed) return;
			if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var g = (GameObject)o;
			foreach (var child in scene.Where(s => ReferenceEquals(s.transform.parent, g.transform)).ToList()) Kill(child);
			scene.Remove(g);
			g.destroyed = true;
			foreach (var part in g.components) part.destroyed = true;
		}

		// Bodies and agents move; two colliders, one a trigger, touch while their radii overlap.
		static void PhysicsStep() {
			var live = Live().ToList();
			foreach (var g in live) {
				var body = g.GetComponent<Rigidbody>();
				// Bodies move by their velocity alone; Unity's Rigidbody would also fall under
				// gravity by default.
				if (body) g.transform.position += body.velocity * Time.deltaTime;
				var agent = g.GetComponent<NavMeshAgent>();
				if (agent && agent.enabled) {
					agent.pending = false;
					if (agent.remainingDistance > 0) {
						var left = agent.destination - g.transform.position;
						float reach = agent.speed * Time.deltaTime;
						g.transform.position += left.magnitude <= reach ? left : left.normalized * reach;
					}
				}
			}
			var colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Unlike Unity, neither side needs a Rigidbody, and two solid colliders never
					// touch or send anything, where Unity would report a collision.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
						&& Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) now.Add((a, b));
				}
			}
			foreach (var p in now.Where(p => !contacts.Contains(p)).ToList()) Touch(p, "OnTriggerEnter");
			foreach (var p in contacts.Where(p => !now.Contains(p)).ToList()) Touch(p, "OnTriggerExit");
			contacts = now;
		}

		static void Touch((Collider a, Collider b) pair, string message) {
			SendAll(pair.a.gameObject, message, pair.b);
			SendAll(pair.b.gameObject, message, pair.a);
		}
	}

	public static class Time {
		public static float time, deltaTime = 0.02f, timeScale = 1;
	}

	public static class Input {
		/// <summary>
		/// Returns the typed value at once and holds it; Unity smooths keyboard axes toward their
		/// value.
		/// </summary>
		public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetKey(KeyCode key) => GetButton(key.ToString());
		public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
		public static bool GetButton(string buttonName) => Engine.held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !Engine.last.Contains(buttonName);
	}

	public enum KeyCode { None, C, S, W, Escape, LeftShift, Mouse0, Mouse1 }

	public static class Physics {
		// The one thing a ray can hit is the floor, the plane y = 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			hitInfo = new RaycastHit();
			var d = direction.normalized;
			float distance = origin.y / -d.y;
			if (d.y >= 0 || distance > maxDistance) return false;
			// The hit's collider stays null, where Unity names the collider that was hit.
			hitInfo.point = origin + d * distance;
			hitInfo.normal = Vector3.up;
			return true;
		}
	}

	public struct RaycastHit {
		public Vector3 normal, point;
		public Collider collider;
	}

	public class ControllerColliderHit {
		public Vector3 point;
	}

	public enum CollisionFlags { None = 0, Below = 4 }

	public enum ForceMode { Impulse }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Cursor {
		public static bool visible = true;
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public class SerializeField : System.Attribute { }

	public class HideInInspector : System.Attribute { }

	public class RequireComponent : System.Attribute {
		/// <summary>
		/// The type is ignored; Unity adds the required component when the script is added.
		/// </summary>
		public RequireComponent(System.Type type) { }
	}
}
