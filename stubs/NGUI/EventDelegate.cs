// Stand-in for the NGUI plug-in: EventDelegate, a listener naming a method on a target script. Not NGUI's code.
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

	// Calls the named parameterless method as the engine calls a script's message.
	public void Execute() { Engine.Call(target, methodName); }
}
