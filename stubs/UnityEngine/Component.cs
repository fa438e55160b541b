// Stand-in for Unity's engine (UnityEngine): Component and Behaviour (enabled, isActiveAndEnabled). Not Unity's code.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override string GetName() { return go.name; }
		internal override void SetName(string value) { go.name = value; }

		// One line of visible state for the host's `show` (stand-ins that hold such state override it).
		public virtual string Describe() { return null; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		// Turning a script on or off sends it OnEnable / OnDisable (when its object is active).
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour m)
					Engine.SyncOne(m);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
	}
}
