// Stand-in for Unity's scripting API (UnityEngine): the members that src/, the example and the tests call.
// No renderer, physics engine or sound device: positions, boxes and timers that Host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Color { public float r; public static Color red => new() { r = 1 }; }

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		/// <summary>
		/// Only a GameObject can be destroyed in this stub, as the cast throws for a component,
		/// unlike Unity, which can also destroy a single component.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) { Host.destroys.Add(((GameObject)obj, Host.time + t)); }
		/// <summary>
		/// The copy's Awake waits for the next Host.Step in this stub, unlike Unity, which calls
		/// Awake on an active copy inside Instantiate.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var s = (GameObject)original;
			var g = Copy(s, position - s.transform.position, null);
			g.transform.eulerAngles = rotation.eulerAngles;
			return g;
		}
		static GameObject Copy(GameObject s, Vector3 offset, Transform parent) {
			var g = new GameObject(s.name) { tag = s.tag, activeSelf = s.activeSelf };
			g.transform.position = s.transform.position + offset;
			g.transform.eulerAngles = s.transform.eulerAngles;
			g.transform.parent = parent;
			foreach (var c in s.components.Skip(1)) g.components.Add(c.Copy(g));
			foreach (var c in s.transform.children) Copy(c.gameObject, offset, g.transform);
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform { get; }
		internal List<Component> components = new();
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Host.objects.Add(this); }
		// Stops the coroutines on it and below, as Unity does.
		public void SetActive(bool value) {
			// No OnDisable or OnEnable is sent in this stub, unlike Unity, which sends them to the
			// scripts this turns off or on.
			activeSelf = value;
			if (!value) foreach (var m in Tree().SelectMany(g => g.components.OfType<MonoBehaviour>())) m.routines.Clear();
		}
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		/// <summary>
		/// A tag that was never defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() is T c) return c;
			return default;
		}
		internal Component Copy(GameObject g) {
			var c = (Component)MemberwiseClone();
			c.gameObject = g;
			if (c is MonoBehaviour m) (m.routines, m.awake, m.started) = (new(), false, false);
			return c;
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;
		internal List<(string name, IEnumerator routine, double at)> routines = new();
		public static void print(object message) { Debug.Log(message); }
		public void StartCoroutine(string methodName) { Resume(methodName, (IEnumerator)Host.Call(this, methodName)); }
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }
		// Runs the routine to its next yield and keeps it until its wait is over.
		internal void Resume(string name, IEnumerator routine) {
			try { if (!routine.MoveNext()) return; }
			catch (Exception e) { Console.WriteLine(e); return; }
			routines.Add((name, routine, Host.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class Transform : Component {
		Vector3 pos;
		Transform up;
		internal List<Transform> children = new();
		/// <summary>
		/// Setting eulerAngles leaves the children's places and angles as they were in this stub,
		/// unlike Unity, where children turn with their parent.
		/// </summary>
		public Vector3 eulerAngles;
		public Vector3 position { get => pos; set { foreach (var c in children) c.position += value - pos; pos = value; } }
		public Quaternion rotation => new() { eulerAngles = eulerAngles };
		public Transform parent { get => up; set { up?.children.Remove(this); up = value; value?.children.Add(this); } }
		public Transform FindChild(string name) => children.Find(c => c.name == name);
		// Pitch about x, then yaw about y (no roll).
		public Vector3 TransformDirection(Vector3 d) {
			float p = eulerAngles.x * MathF.PI / 180, q = eulerAngles.y * MathF.PI / 180;
			float y = d.y * MathF.Cos(p) - d.z * MathF.Sin(p), z = d.y * MathF.Sin(p) + d.z * MathF.Cos(p);
			return new(d.x * MathF.Cos(q) + z * MathF.Sin(q), y, z * MathF.Cos(q) - d.x * MathF.Sin(q));
		}
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void LookAt(Vector3 point) {
			var d = point - pos;
			eulerAngles = new(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public static class Time { public static float deltaTime { get; internal set; } }

	public static class Random {
		static System.Random random = new();
		public static float value => random.NextSingle();
		public static void InitState(int seed) { random = new(seed); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class Collider : Behaviour { public bool isTrigger; }

	public class BoxCollider : Collider {
		public Vector3 size = new(1, 1, 1);
		// Whether this box overlaps a box of size s around p.
		internal bool Overlaps(Vector3 p, Vector3 s) => Enumerable.Range(0, 3).All(i => Math.Abs(p[i] - transform.position[i]) * 2 < size[i] + s[i]);
	}

	public struct RaycastHit { public Collider collider; }

	public static class Physics {
		// The nearest box the ray enters within maxDistance, but for boxes that hold its origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = default;
			foreach (var c in Host.Colliders().Where(c => !c.Overlaps(origin, default))) {
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					float m = c.transform.position[i] - origin[i], a = (m - c.size[i] / 2) / direction[i], b = (m + c.size[i] / 2) / direction[i];
					(near, far) = (Math.Max(near, Math.Min(a, b)), Math.Min(far, Math.Max(a, b)));
				}
				if (near <= far) (hit.collider, maxDistance) = (c, near);
			}
			return hit.collider != null;
		}
	}

	// No controller asset: the current state is named after the bool last set true.
	public class Animator : Behaviour {
		string state;
		public void SetBool(string name, bool value) { if (value) state = name; else if (state == name) state = null; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new() { state = state };
	}

	public struct AnimatorStateInfo { internal string state; public bool IsName(string name) => name == state; }

	// No mesh: Host moves an enabled agent straight toward its destination.
	public class NavMeshAgent : Behaviour {
		public Vector3 destination;
		public float speed = 3.5f;
		public bool SetDestination(Vector3 target) { destination = target; return true; }
	}

	public class AudioClip : Object { }

	// No sound device: each clip played is kept with its volume.
	public class AudioSource : Behaviour {
		public float volume = 1;
		public List<(AudioClip clip, float volume)> played = new();
		public void PlayOneShot(AudioClip clip) { played.Add((clip, volume)); }
	}

	public class SpriteRenderer : Behaviour { }
}
