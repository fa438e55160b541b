/*
 * Drives the game from a text console. Scenes registers every scene with the engine, and Host.Main
 * loads a starting scene, runs one frame, then reads commands line by line until input ends or
 * quit is given. Each line passes through Run, which turns any exception into a one-line error, to
 * Execute. Execute either feeds input (taps, keys, axes, tilt, GUI clicks, slider values) and
 * advances frames, or reports state: object details, the hierarchy, or saved preferences. Object
 * lookups all go through FindPath, which also reaches inactive objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// Every scene the game loads, built in code and registered with the engine (registration order = build index).
public static class Scenes
{
	/// <summary>
	/// The load command accepts only names found here, so it stays in step with what the engine was
	/// given.
	/// </summary>
	public static readonly List<string> Names = new List<string>();

	// Once per run: the engine keeps its registry across Engine.Reset.
	public static void Register()
	{
		Add("0_NewUI", MenuScene.Build);
		foreach (string level in GameScene.NormalLevels)
			Add(level, GameScene.BuildNormal);
		// Endless mode is registered after every normal level, so it takes the last index.
		Add("3.2_EndlessMode", GameScene.BuildEndless);
	}

	static void Add(string name, Action build)
	{
		Names.Add(name);
		Engine.RegisterScene(name, build);
	}
}

// What Unity and the player do around the scripts: frames pass, taps, keys, tilt, NGUI clicks,
// and a look at objects and saved values. One command a line (listed in README.md).
public static class Host
{
	public static bool QuitRequested;

	public static void Main(string[] args)
	{
		// Both the default for new threads and the current thread use the invariant culture, so
		// numbers parse and print with '.' on any machine locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		// The first argument names the starting scene, or the menu is used; unlike the load
		// command, it is not checked against Scenes.Names.
		Application.LoadLevel(args.Length > 0 ? args[0] : "0_NewUI");
		Engine.Frame();
		// When input comes from a file or pipe, each command is echoed with "> " so the output
		// reads as a transcript.
		bool echo = Console.IsInputRedirected;
		string line;
		while (!QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped and not echoed.
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			if (echo)
				Console.WriteLine("> " + line.Trim());
			Run(line);
		}
	}

	// Runs one command; returns what it printed.
	public static string Run(string commandLine)
	{
		string result;
		try
		{
			result = Execute(commandLine.Trim());
		}
		catch (Exception e)
		{
			// Exceptions raised through reflective calls arrive wrapped, so the inner one is
			// reported to name the real cause.
			Exception inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
			result = "error in '" + commandLine.Trim() + "': " + inner.GetType().Name + ": " + inner.Message;
		}
		// A blank command yields an empty result and prints nothing.
		if (!string.IsNullOrEmpty(result))
			Console.WriteLine(result);
		return result;
	}

	static string Execute(string line)
	{
		// The command word is lowercased, so "FRAMES 3" works; rest is taken from the line itself,
		// so paths keep their inner spaces.
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		string command = words[0].ToLowerInvariant();
		string rest = line.Substring(words[0].Length).Trim();
		switch (command)
		{
			case "frames":
				{
					int n;
					// The count must be a whole number of at least 0; "frames -1" and "frames x"
					// get the usage text.
					if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 0)
						return "frames needs a count, e.g. frames 10";
					Engine.Frames(n);
					return n + (n == 1 ? " frame" : " frames") + ", time " + F(Time.time) + " s";
				}
			case "wait":
				{
					float s;
					if (!TryFloat(rest, out s) || s < 0)
						return "wait needs seconds, e.g. wait 2.5";
					Engine.Wait(s);
					return "waited " + F(s) + " s, time " + F(Time.time) + " s";
				}
			case "click":
				return Click(rest);
			case "tap":
				Input.QueueTap();
				Engine.Frame();
				return "tapped";
			case "key":
				{
					KeyCode key;
					if (!TryKey(rest, out key))
						return "unknown key: " + rest;
					Input.PressKey(key);
					Engine.Frames(2);
					return "pressed and released " + key;
				}
			case "hold":
			case "release":
				{
					KeyCode key;
					if (!TryKey(rest, out key))
						return "unknown key: " + rest;
					// The key stays down or up in Input until the opposite command is given.
					Input.SetKey(key, command == "hold");
					Engine.Frame();
					return (command == "hold" ? "holding " : "released ") + key;
				}
			case "axis":
				{
					float h, v;
					// Each value is clamped to -1..1, e.g. "axis -3 0.5" sets Horizontal -1 and
					// Vertical 0.5; tilt values are not clamped.
					if (words.Length != 3 || !TryFloat(words[1], out h) || !TryFloat(words[2], out v))
						return "axis needs two numbers, e.g. axis -1 0";
					Input.SetAxis("Horizontal", Mathf.Clamp(h, -1f, 1f));
					Input.SetAxis("Vertical", Mathf.Clamp(v, -1f, 1f));
					Engine.Frame();
					return "axes Horizontal " + F(Mathf.Clamp(h, -1f, 1f)) + " Vertical " + F(Mathf.Clamp(v, -1f, 1f));
				}
			case "tilt":
				{
					float x, y, z;
					if (words.Length != 4 || !TryFloat(words[1], out x) || !TryFloat(words[2], out y) || !TryFloat(words[3], out z))
						return "tilt needs three numbers, e.g. tilt 0.3 0 -1";
					Input.SetAcceleration(new Vector3(x, y, z));
					Engine.Frame();
					return "acceleration " + V(new Vector3(x, y, z));
				}
			case "slide":
				return Slide(words);
			case "gui":
				{
					float x, y;
					if (words.Length != 3 || !TryFloat(words[1], out x) || !TryFloat(words[2], out y))
						return "gui needs a point, e.g. gui 100 40";
					Input.QueueGuiClick(x, y);
					Engine.Frame();
					return "clicked the screen at " + F(x) + ", " + F(y);
				}
			case "screen":
				// Embedded newlines are shown as \n so each drawn item stays on one line.
				return GUI.Drawn.Count == 0 ? "nothing drawn" : "drawn in the last frame:\n  " + string.Join("\n  ", GUI.Drawn.Select(d => d.Replace("\n", "\\n")));
			case "load":
				// The name must match exactly, case included.
				if (!Scenes.Names.Contains(rest))
					return "unknown scene: " + rest;
				Application.LoadLevel(rest);
				Engine.Frame();
				return "loaded " + rest;
			case "show":
				return Show(rest);
			case "tree":
				return Tree(rest);
			case "prefs":
				return Prefs(rest);
			case "quit":
				QuitRequested = true;
				return "bye";
			default:
				return "unknown command: " + words[0];
		}
	}

	static string Click(string path)
	{
		GameObject go = FindPath(path);
		if (go == null)
			return "no object at " + path;
		// Inactive objects and objects whose collider is off are refused; a missing OnClick
		// receiver is not an error.
		if (!go.activeInHierarchy)
			return path + " can't be clicked: it is not active";
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
			return path + " can't be clicked: its collider is off";
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		return "clicked " + path;
	}

	static string Slide(string[] words)
	{
		float value;
		// The last word is the value and the words between are the path, e.g. "slide Options/Music
		// Slider 0.5" gives the path "Options/Music Slider"; repeated spaces in the path collapse
		// to one.
		if (words.Length < 3 || !TryFloat(words[words.Length - 1], out value))
			return "slide needs a path and a value, e.g. slide Slider 0.5";
		string path = string.Join(" ", words, 1, words.Length - 2);
		GameObject go = FindPath(path);
		if (go == null)
			return "no object at " + path;
		UISlider slider = go.GetComponent<UISlider>();
		if (slider == null)
			return path + " has no UISlider";
		if (!go.activeInHierarchy)
			return path + " can't be moved: it is not active";
		slider.value = value;
		Engine.Frame();
		// Reports what the slider holds after the frame rather than the typed number.
		return path + " slid to " + F(slider.value);
	}

	static string Show(string path)
	{
		GameObject go = FindPath(path);
		if (go == null)
			return "no object at " + path;
		StringBuilder text = new StringBuilder();
		text.Append(FullPath(go)).Append(": ");
		// Tells apart an object switched off itself from one hidden because a parent is off.
		text.Append(go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (a parent is off)" : "inactive");
		text.Append(", at ").Append(V(go.transform.position));
		// The local position is added only for a parented object whose local and world positions
		// differ.
		if (go.transform.parent != null && go.transform.localPosition != go.transform.position)
			text.Append(" (local ").Append(V(go.transform.localPosition)).Append(')');
		Vector3 euler = go.transform.eulerAngles;
		if (euler != Vector3.zero)
			text.Append(", turned ").Append(V(euler));
		if (go.transform.localScale != Vector3.one)
			text.Append(", scale ").Append(V(go.transform.localScale));
		foreach (Component component in go.GetComponents<Component>())
		{
			// Transforms are skipped because position, rotation and scale are already printed
			// above.
			if (component is Transform)
				continue;
			text.Append('\n').Append("  ").Append(component.GetType().Name);
			string state = component.Describe();
			if (!string.IsNullOrEmpty(state))
				text.Append(' ').Append(state);
			Behaviour behaviour = component as Behaviour;
			Collider collider = component as Collider;
			// && binds tighter than ||, so either a disabled behaviour or a disabled collider adds
			// the flag.
			if (behaviour != null && !behaviour.enabled || collider != null && !collider.enabled)
				text.Append(" enabled=false");
		}
		return text.ToString();
	}

	static string Tree(string path)
	{
		// An empty path or "/" lists every root, each followed by its whole subtree.
		if (path.Length == 0 || path == "/")
		{
			StringBuilder roots = new StringBuilder("scene roots:");
			foreach (GameObject r in Engine.AllObjects())
				if (r.transform.parent == null)
				{
					roots.Append("\n  ").Append(r.name).Append(r.activeSelf ? "" : " (off)");
					AppendChildren(roots, r.transform, 2);
				}
			return roots.ToString();
		}
		GameObject go = FindPath(path);
		if (go == null)
			return "no object at " + path;
		StringBuilder text = new StringBuilder(FullPath(go) + (go.activeSelf ? "" : " (off)"));
		AppendChildren(text, go.transform, 1);
		return text.ToString();
	}

	static void AppendChildren(StringBuilder text, Transform parent, int depth)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			// Two spaces per depth level, so roots listed by Tree start their children at four.
			text.Append('\n').Append(new string(' ', depth * 2)).Append(child.name);
			if (!child.gameObject.activeSelf)
				text.Append(" (off)");
			AppendChildren(text, child, depth + 1);
		}
	}

	static string Prefs(string key)
	{
		if (key.Length == 0)
			return "prefs needs a key";
		if (!PlayerPrefs.HasKey(key))
			return key + ": (not set)";
		// Types are probed in order int, float, string; the unlikely sentinel and NaN mean the
		// value is not of that type.
		const int noInt = int.MinValue + 7;
		int i = PlayerPrefs.GetInt(key, noInt);
		if (i != noInt)
			return key + " = " + i;
		float f = PlayerPrefs.GetFloat(key, float.NaN);
		if (!float.IsNaN(f))
			return key + " = " + F(f);
		return key + " = \"" + PlayerPrefs.GetString(key, "") + "\"";
	}

	// The object at PATH as GameObject.Find reads it (a path may start below a root), inactive ones too.
	public static GameObject FindPath(string path)
	{
		if (string.IsNullOrEmpty(path))
			return null;
		// GameObject.Find sees only active objects, so the search below covers inactive ones.
		GameObject active = GameObject.Find(path);
		if (active != null)
			return active;
		string[] parts = path.Trim('/').Split('/');
		GameObject best = null;
		int bestDepth = int.MaxValue;
		foreach (GameObject go in Engine.AllObjects())
		{
			// A leading "/" requires the first part to be a root; when several objects match, the
			// shallowest wins, and ties keep the first in AllObjects order.
			if (!Matches(go.transform, parts, path.StartsWith("/")))
				continue;
			int depth = Depth(go.transform);
			if (best == null || depth < bestDepth)
			{
				best = go;
				bestDepth = depth;
			}
		}
		return best;
	}

	static bool Matches(Transform t, string[] parts, bool fromRoot)
	{
		// Parts are compared from the last one upward through the parents, so "B/C" matches any C
		// whose parent is B, at any depth.
		for (int i = parts.Length - 1; i >= 0; i--)
		{
			if (t == null || t.name != parts[i])
				return false;
			t = t.parent;
		}
		return !fromRoot || t == null;
	}

	static int Depth(Transform t)
	{
		int depth = 0;
		// A root has depth 0.
		for (; t.parent != null; t = t.parent)
			depth++;
		return depth;
	}

	static string FullPath(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	static bool TryKey(string name, out KeyCode key)
	{
		// Names are matched case-insensitively; IsDefined rejects numeric strings such as "9999"
		// that parse but name no key.
		return Enum.TryParse(name.Trim(), true, out key) && Enum.IsDefined(typeof(KeyCode), key);
	}

	static bool TryFloat(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static string F(float f)
	{
		// Up to three decimals without trailing zeros: 2.5 gives "2.5" and 1.23456 gives "1.235".
		return f.ToString("0.###", CultureInfo.InvariantCulture);
	}

	static string V(Vector3 v)
	{
		return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
	}
}
