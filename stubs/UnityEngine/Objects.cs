// Stand-in for the Unity engine: its objects and components, only the members that the scripts and
// the example host use. The speaker prints what it plays; the animator remembers what it was told.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original) {
			var t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// Clones the object with each of its components (fields copied, its own Transform) into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
			foreach (var c in source.components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) { Engine.doomed.Add((obj, Time.time + t)); }

		// A destroyed object compares equal to null.
		static bool Gone(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);
		public override string ToString() => name;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public Component GetComponent(System.Type type) => gameObject.components.FirstOrDefault(type.IsInstanceOfType);

		internal Component CopyTo(GameObject g) {
			var c = (Component)MemberwiseClone();
			c.gameObject = g;
			c.name = g.name;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

		// As the engine does: the named method is called with that one value.
		public void StartCoroutine(string methodName, object value) { StartCoroutine((IEnumerator)Engine.Send(this, methodName, value)); }

		public static void print(object message) { System.Console.WriteLine(message); }
	}

	// Position and rotation are world values composed through the parent; localPosition is relative to it.
	public class Transform : Component {
		public Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// A new parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				var p = position;
				var r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	// Stands on the floor, the plane y = 0.
	public class CharacterController : Collider {
		public float height = 2, slopeLimit = 45;

		public CollisionFlags Move(Vector3 motion) {
			var p = transform.position + motion;
			bool below = p.y - height / 2 < 0;
			if (below) p.y = height / 2;
			transform.position = p;
			if (!below) return CollisionFlags.None;
			Engine.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { point = new Vector3(p.x, 0, p.z) });
			return CollisionFlags.Below;
		}
	}

	public class Rigidbody : Component {
		internal Vector3 velocity;

		// Mass 1: an impulse adds the whole force to the velocity.
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}

	// Goes straight to its destination at its speed.
	public class NavMeshAgent : Behaviour {
		public bool autoBraking = true;
		public float speed = 3.5f;
		Vector3 target;
		bool hasTarget;
		// A new destination's path is computed in the next physics step; until then the distance reads 0.
		internal bool pending;

		public bool pathPending => pending;

		public Vector3 destination {
			get { return target; }
			set { target = value; hasTarget = true; pending = true; }
		}

		public float remainingDistance => hasTarget && !pending ? Vector3.Distance(transform.position, target) : 0;

		public void SetDestination(Vector3 target) { destination = target; }
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;

		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { System.Console.WriteLine("sound: " + clip?.name); }
	}

	public class Animator : Behaviour {
		public string state;
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void Play(string stateName) { state = stateName; }

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class MeshRenderer : Component {
		public Material material;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}
