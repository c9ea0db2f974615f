// Stand-in of the Unity engine: the player loop the host runs one frame at a time, with messages,
// coroutines, delayed destruction, level loads, time, input and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Scene
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double at;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>>();
		internal static int pendingLevel = -1;

		// The host's builder for each level it has; a level load calls it.
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();

		// Takes an object and its children out of the scene: a prefab, to Instantiate from.
		public static GameObject Prefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		// Empties the scene and everything the loop holds, for a new start.
		public static void Clear()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroys.Clear();
			levels.Clear();
			pendingLevel = -1;
			Input.held.Clear();
			Physics.Clear();
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.live); }

		static bool Runs(MonoBehaviour b) { return b.enabled && b.gameObject.inScene && b.gameObject.live; }

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			List<MonoBehaviour> pending = behaviours.Where(b => !b.started && Runs(b)).ToList();
			foreach (MonoBehaviour b in pending.Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake", null);
				// Main holds a UnityScript file's top-level code, which runs as the object loads.
				Call(b, "Main", null);
			}
			foreach (MonoBehaviour b in pending.Where(b => Runs(b)))
			{
				b.started = true;
				Call(b, "Start", null);
			}
			Physics.Step(deltaTime);
			foreach (MonoBehaviour b in behaviours.ToList())
				if (b.started && Runs(b))
					Call(b, "Update", null);
			foreach (Routine r in routines.Where(r => Time.now >= r.at - 1e-6).ToList())
			{
				routines.Remove(r);
				if (r.owner)
					Step(r);
			}
			foreach (KeyValuePair<GameObject, double> d in destroys.Where(d => Time.now >= d.Value - 1e-6).ToList())
			{
				destroys.Remove(d);
				Remove(d.Key);
			}
			if (pendingLevel >= 0)
				Load();
		}

		// The host's click: the object hears OnMouseDown if it has a collider.
		public static void Click(GameObject go)
		{
			if (go.live && go.collider)
				Send(go, "OnMouseDown", null);
		}

		// Calls the method of that name, private ones included, on each script of the object.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool heard = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				heard |= Call(b, name, value);
			return heard;
		}

		static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the game goes on.
				Debug.Log(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.InnerException.Message);
			}
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) { Step(new Routine { owner = owner, body = body }); }

		// Runs the routine to its next yield; a WaitForSeconds resumes it after that much frame time.
		static void Step(Routine r)
		{
			if (!r.body.MoveNext())
				return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.at = Time.now + (wait == null ? 0 : wait.seconds);
			routines.Add(r);
		}

		internal static void Destroy(GameObject go, float t) { destroys.Add(new KeyValuePair<GameObject, double>(go, Time.now + t)); }

		static void Remove(GameObject go)
		{
			if (go.destroyed)
				return;
			go.destroyed = true;
			objects.Remove(go);
			behaviours.RemoveAll(b => b.gameObject == go);
			go.transform.SetParent(null);
			foreach (Transform child in go.transform.children.ToList())
				Remove(child.gameObject);
		}

		// Removes all but the DontDestroyOnLoad objects, records the level and has the host build it.
		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToList())
				if (!go.kept && go.transform.parent == null)
					Remove(go);
			Application.loadedLevel = level;
			Action build;
			if (levels.TryGetValue(level, out build))
				build();
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// The load happens at the end of the frame.
		public static void LoadLevel(int index) { Scene.pendingLevel = index; }
	}

	public static class Time
	{
		internal static double now;

		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		// What the host holds: the raw axes Horizontal and Vertical, and the buttons, held when not 0.
		public static Dictionary<string, float> held = new Dictionary<string, float>();

		public static float GetAxisRaw(string axisName)
		{
			float value;
			return held.TryGetValue(axisName, out value) ? value : 0;
		}

		public static bool GetButton(string buttonName) { return GetAxisRaw(buttonName) != 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		// Nothing is drawn here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
