/*
 * Keeps one combined delegate per event name in a static table. The AddListener and RemoveListener
 * overloads pass to Add and Remove, which merge a handler into that delegate or strip it out. Each
 * Broadcast gets a snapshot from Listeners and calls the handlers in the order they were added,
 * casting each to its callback shape, so every listener under a name must match the signature it
 * is broadcast with.
 */
using System;
using System.Collections.Generic;

// Listeners by event name. A broadcast nobody listens to does nothing; listeners
// whose object has been destroyed (a scene that was left) are dropped.
public static class Messenger
{
	private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType)
	{
		foreach (Callback callback in Listeners(eventType))
			callback();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		foreach (Callback<T> callback in Listeners(eventType))
			callback(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		foreach (Callback<T, U> callback in Listeners(eventType))
			callback(arg1, arg2);
	}

	private static void Add(string eventType, Delegate handler)
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		// For a new name, TryGetValue leaves listeners null and Combine returns the handler alone;
		// a handler added twice runs twice per broadcast.
		eventTable[eventType] = Delegate.Combine(listeners, handler);
	}

	private static void Remove(string eventType, Delegate handler)
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		// Strips only the last matching entry; when nothing is left, or the name was never added,
		// the result is null and the key is dropped.
		listeners = Delegate.Remove(listeners, handler);
		if (listeners == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = listeners;
	}

	private static List<Delegate> Listeners(string eventType)
	{
		// A fresh list each call, so callbacks may add or remove listeners during a broadcast;
		// ones added then wait for the next broadcast.
		List<Delegate> live = new List<Delegate>();
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners))
			return live;

		foreach (Delegate listener in listeners.GetInvocationList())
		{
			UnityEngine.Object owner = listener.Target as UnityEngine.Object;
			// A destroyed Unity object compares equal to null though still referenced; the is test
			// spares plain C# targets and static methods.
			if (listener.Target is UnityEngine.Object && owner == null)
				Remove(eventType, listener);
			else
				live.Add(listener);
		}
		return live;
	}
}
