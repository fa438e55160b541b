// Stand-in for the NGUI plug-in: EventDelegate, a listener naming a method on a target script. Not NGUI's code.
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// Calls the named parameterless method (whatever its access) on the most derived class declaring it.
	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, flags, null, System.Type.EmptyTypes, null);
			if (m != null) { m.Invoke(target, null); return; }
		}
		Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
	}
}
