// Stand-in for the Unity player's loop: steps a scene built in code in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new();
		internal static List<(GameObject obj, double at)> destroys = new();
		internal static double time;
		static HashSet<(BoxCollider, BoxCollider)> touching = new();

		public static void Clear() {
			objects.Clear();
			destroys.Clear();
			touching.Clear();
			time = 0;
		}

		// Steps 0.01 s at a time, calling eachStep after each step.
		public static void Run(float seconds, Action eachStep = null) {
			for (int i = (int)Math.Round(seconds / 0.01f); i > 0; i--) {
				Step(0.01f);
				eachStep?.Invoke();
			}
		}

		public static void Step(float dt) {
			Time.deltaTime = dt;
			time += dt;
			var scripts = All<MonoBehaviour>();
			foreach (var m in scripts.Where(m => !m.awake)) {
				m.awake = true;
				Call(m, "Awake");
			}
			foreach (var m in scripts.Where(m => !m.started && m.enabled && m.gameObject.activeInHierarchy)) {
				m.started = true;
				Call(m, "Start");
			}

			var cols = Colliders().ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			// Any overlapping pair with at least one trigger box gets OnTriggerEnter and
			// OnTriggerExit here with no Rigidbody, unlike Unity, which sends trigger messages
			// only when one of the two has a Rigidbody.
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].Overlaps(cols[j].transform.position, cols[j].size)) now.Add((cols[i], cols[j]));
			foreach (var p in now.Except(touching).ToList()) Send(p, "OnTriggerEnter");
			foreach (var p in touching.Except(now).Where(p => cols.Contains(p.Item1) && cols.Contains(p.Item2)).ToList()) Send(p, "OnTriggerExit");
			touching = now;

			foreach (var a in All<NavMeshAgent>().Where(a => a.enabled)) {
				var p = a.transform.position;
				float d = Vector3.Distance(p, a.destination), s = a.speed * dt;
				a.transform.position = d <= s ? a.destination : p + (a.destination - p) * (s / d);
			}
			Message("Update");
			foreach (var m in All<MonoBehaviour>())
				foreach (var r in m.routines.Where(r => r.at <= time + 1e-6).ToList())
					if (m.routines.Remove(r)) m.Resume(r.name, r.routine);
			Message("LateUpdate");

			foreach (var d in destroys.Where(d => d.at <= time + 1e-6).ToList()) {
				destroys.Remove(d);
				d.obj.transform.parent = null;
				foreach (var g in d.obj.Tree().ToList()) {
					g.destroyed = true;
					objects.Remove(g);
				}
			}
		}

		static List<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		internal static IEnumerable<BoxCollider> Colliders() => All<BoxCollider>().Where(c => c.enabled);

		static void Message(string name) {
			foreach (var m in All<MonoBehaviour>().Where(m => m.started && m.enabled && m.gameObject.activeInHierarchy)) Call(m, name);
		}

		static void Send((BoxCollider a, BoxCollider b) p, string message) {
			foreach (var (self, other) in new[] { p, (p.b, p.a) })
				foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, other);
		}

		// Calls a message by name, private or public; what it throws is written out.
		internal static object Call(MonoBehaviour m, string name, params object[] args) {
			try { return m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return null; }
		}
	}
}
