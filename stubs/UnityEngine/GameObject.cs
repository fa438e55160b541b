// Stand-in for Unity's engine (UnityEngine): GameObject (activity, components, messages, Find by name or path, tags). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true;   // activeSelf
		internal bool keep;          // DontDestroyOnLoad
		internal bool asset;         // Engine.Asset: not in the scene
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			_name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when set to a tag not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		// ---- activity

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (tr.p == null || tr.p.go.activeInHierarchy); } }
		public bool active { get { return self; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Engine.SyncTree(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Engine.Tree(this))
				g.self = state;
			Engine.SyncTree(this);
		}

		// ---- components

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m)
				Engine.behaviours.Add(m);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Sync(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				if (c.GetType().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in comps)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}

		// Self first, then the children depth first; only objects active in the hierarchy.
		public T GetComponentInChildren<T>()
		{
			foreach (GameObject g in Engine.Tree(this))
				if (g.activeInHierarchy)
				{
					T t = g.GetComponent<T>();
					if (t != null)
						return t;
				}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject g in Engine.Tree(this))
				if (includeInactive || g.activeInHierarchy)
					list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}

		// ---- messages (to every script of an active object, enabled or not; an object without a receiver is passed over)

		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, new object[0]); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, new[] { value }); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (GameObject g in Engine.Tree(this))
				Engine.Send(g, methodName, new[] { value });
		}

		// ---- finding objects in the scene

		// Active objects only. "A/B/C" is a path that may start at any depth; "/A/B" starts at a root.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || g._name != parts[0] || (rooted && g.tr.p != null) || !g.activeInHierarchy)
					continue;
				Transform t = g.tr;
				for (int i = 1; i < parts.Length && t != null; i++)
				{
					Transform next = null;
					foreach (Transform k in t.kids)
						if (k.go._name == parts[i] && k.go.self)
						{
							next = k;
							break;
						}
					t = next;
				}
				if (t != null)
					return t.go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy)
					list.Add(g);
			return list.ToArray();
		}

	}
}
