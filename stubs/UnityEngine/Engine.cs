// Stand-in for Unity's engine (UnityEngine): Engine, the host's handle on the frame loop, scene registry and script messages. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();       // scene objects, creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // every script, creation order
		internal static readonly List<Object> doomed = new List<Object>();               // Destroy()ed, gone at frame end
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		internal static bool building;   // a scene builder runs: Awake/OnEnable wait until it returns
		internal static int busy;        // > 0 inside a frame, a load or a script call: loads wait for the next frame
		static string pendingLoad;
		static AsyncOperation asyncLoad;
		static string asyncScene;

		internal class Timer
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
		}

		// ---- host API

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static GameObject Asset(string name)
		{
			var g = new GameObject(name);
			MakeAsset(g);
			return g;
		}

		public static IEnumerable<GameObject> AllObjects() { return objects.FindAll(g => !g.destroyed); }

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-3)); }

		public static void Reset()
		{
			busy++;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.p == null)
					DestroyNow(g);
			objects.Clear();
			behaviours.RemoveAll(m => m.destroyed);
			doomed.Clear();
			timers.Clear();
			routines.Clear();
			Physics.Clear();
			pendingLoad = null;
			asyncLoad = null;
			building = false;
			busy = 0;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		// Input; Time; pending load; Start; FixedUpdate + physics per 0.02 s; Update; Invoke and coroutines;
		// LateUpdate; OnGUI; Destroy.
		public static void Frame()
		{
			busy++;
			try
			{
				Input.NextFrame();
				Time.Advance();
				if (pendingLoad != null)
				{
					string scene = pendingLoad;
					pendingLoad = null;
					Load(scene);
				}
				StepAsyncLoad();
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.isOn && !m.started)
						Begin(m);
				while (Time.NextFixedStep())
				{
					Time.inFixed = true;
					foreach (MonoBehaviour m in behaviours.ToArray())
						if (m.isOn && m.started)
							Call(m, "FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
					Time.inFixed = false;
				}
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.isOn)
					{
						if (!m.started)
							Begin(m);
						if (m.isOn)
							Call(m, "Update");
					}
				RunTimers();
				RunCoroutines();
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.isOn && m.started)
						Call(m, "LateUpdate");
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.isOn && m.started)
						Call(m, "OnGUI");
				EndOfFrame();
			}
			finally { busy--; }
		}

		static void Begin(MonoBehaviour m)
		{
			m.started = true;
			Call(m, "Start");
		}

		static void RunTimers()
		{
			timers.RemoveAll(t => t.owner.destroyed);
			foreach (Timer t in timers.ToArray())
			{
				if (Time.now + 1e-6 < t.at || !timers.Remove(t)) // not due, or cancelled meanwhile
					continue;
				MethodInfo mi = Method(t.owner.GetType(), t.name, 0);
				if (mi == null)
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
				else
					Invoke(t.owner, mi, new object[0]);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && !c.owner.destroyed && c.lastFrame != Time.frameCount && c.Ready())
					c.Step();
			routines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		static void EndOfFrame()
		{
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
			Compact();
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(m => m.destroyed);
		}

		// ---- scenes

		internal static string SceneName(int index)
		{
			return scenes[index].Key;
		}

		static int SceneIndex(string name)
		{
			int i = scenes.FindIndex(s => s.Key == name);
			if (i < 0)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return i;
		}

		// From a script (or during a frame) the load waits for the start of the next frame; from the host it is immediate.
		internal static void RequestLoad(string name)
		{
			if (SceneIndex(name) < 0)
				return;
			if (busy > 0)
				pendingLoad = name;
			else
				Load(name);
		}

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			if (SceneIndex(name) < 0)
				return null;
			asyncLoad = new AsyncOperation();
			asyncScene = name;
			return asyncLoad;
		}

		// progress rises by 0.3 a frame up to 0.9, then the scene loads and the operation is done (scene activation is never held back).
		static void StepAsyncLoad()
		{
			AsyncOperation op = asyncLoad;
			if (op == null)
				return;
			if (op.progress < 0.9f)
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
			else
			{
				asyncLoad = null;
				Load(asyncScene);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		static void Load(string name)
		{
			int index = SceneIndex(name);   // a name RequestLoad or RequestLoadAsync has checked
			busy++;
			try
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.transform.p == null && !g.keep)
						DestroyNow(g);
				Compact();
				Application.loadedLevelName = name;
				Application.loadedLevel = index;
				building = true;
				try { scenes[index].Value(); }
				catch (Exception e) { Report(e); }
				finally { building = false; }
				foreach (GameObject g in objects.ToArray())
					Sync(g);
			}
			finally { busy--; }
		}

		// ---- object life

		internal static void MakeAsset(GameObject g)
		{
			foreach (GameObject x in Tree(g))
			{
				x.asset = true;
				objects.Remove(x);
				foreach (MonoBehaviour m in x.GetComponents<MonoBehaviour>())
					m.isOn = false;
			}
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			var list = new List<GameObject>();
			AddTree(root.transform, list);
			return list;
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform k in t.kids)
				AddTree(k, list);
		}

		internal static void SyncTree(GameObject g)
		{
			foreach (GameObject x in Tree(g))
				Sync(x);
		}

		internal static void Sync(GameObject g)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
				SyncOne(m);
		}

		// Brings a script in line with its object: Awake once active, OnEnable when it runs, OnDisable when it stops.
		internal static void SyncOne(MonoBehaviour m)
		{
			GameObject g = m.go;
			if (building || g.asset || m.destroyed)
				return;
			bool active = g.activeInHierarchy;
			if (active && !m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
				active = g.activeInHierarchy;
			}
			bool on = active && m._enabled;
			if (on && !m.isOn)
			{
				m.isOn = true;
				Call(m, "OnEnable");
			}
			else if (!on)
				TurnOff(m);
			if (!active)
				m.StopAllCoroutines();   // an inactive object runs no coroutines (a disabled script keeps its own)
		}

		static void TurnOff(MonoBehaviour m)
		{
			if (m.isOn)
			{
				m.isOn = false;
				Call(m, "OnDisable");
			}
		}

		// An object with its children, or a script (the game destroys no other component and no other kind of Object).
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject g)
			{
				List<GameObject> all = Tree(g);
				foreach (GameObject x in all)
					foreach (MonoBehaviour m in x.GetComponents<MonoBehaviour>())
						TurnOff(m);
				foreach (GameObject x in all)
					foreach (MonoBehaviour m in x.GetComponents<MonoBehaviour>())
						if (m.awoken)
							Call(m, "OnDestroy");
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.comps)
						c.destroyed = true;
				}
				if (g.transform.p != null)
					g.transform.p.kids.Remove(g.transform);
			}
			else
			{
				var m = (MonoBehaviour)o;
				TurnOff(m);
				if (m.awoken)
					Call(m, "OnDestroy");
				m.destroyed = true;
				m.go.comps.Remove(m);
			}
		}

		// ---- messages: found by name whatever their access, on the most derived class declaring them

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo mi))
				return mi;
			for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(Declared))
					if (x.Name == name && !x.ContainsGenericParameters && x.GetParameters().Length == argc)
					{
						mi = x;
						break;
					}
			methods[(type, name, argc)] = mi;
			return mi;
		}

		internal static void Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Method(m.GetType(), name, args.Length);
			if (mi != null)
				Invoke(m, mi, args);
		}

		// A message to every script of an active scene object (a method with the argument, else one without).
		internal static void Send(GameObject g, string name, object[] args)
		{
			if (g.destroyed || g.asset || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
			{
				MethodInfo mi = Method(m.GetType(), name, args.Length) ?? Method(m.GetType(), name, 0);
				if (mi != null)
					Invoke(m, mi, mi.GetParameters().Length == 0 ? new object[0] : args);
			}
		}

		// Runs a script method; an exception is printed and the game goes on.
		static void Invoke(MonoBehaviour m, MethodInfo mi, object[] args)
		{
			busy++;
			try { mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e); }
			finally { busy--; }
		}

		internal static void Report(Exception e)
		{
			MethodBase at = new StackTrace(e, false).GetFrame(0)?.GetMethod();
			string where = at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")";
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + where);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
