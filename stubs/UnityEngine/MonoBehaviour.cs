// Stand-in for Unity's engine (UnityEngine): MonoBehaviour (Invoke, CancelInvoke, IsInvoking, coroutines), yield instructions, AsyncOperation, Resources. Not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;   // Awake sent; OnEnable sent (and no OnDisable since); Start sent

		// ---- Invoke: calls a method by name after a delay of game time (it fires while the script is disabled too)

		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add(new Engine.Timer { owner = this, name = methodName, at = Time.now + time });
		}

		public void CancelInvoke(string methodName)
		{
			Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.timers.Exists(t => ReferenceEquals(t.owner, this) && t.name == methodName);
		}

		// ---- coroutines: run to the first yield now, then resumed after Update each frame

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy || go.asset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Engine.routines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.routines)
				if (ReferenceEquals(c.owner, this))
					c.done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int lastFrame = -1;
		object waitFor;
		double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// yield null or any other value: next frame; WaitForSeconds: scaled time; AsyncOperation: until done.
		internal bool Ready()
		{
			if (waitFor is WaitForSeconds)
				return Time.now >= resumeAt - 1e-6;
			if (waitFor is AsyncOperation op)
				return op.isDone;
			// A yielded Coroutine resumes next frame here, where Unity waits until that coroutine
			// ends.
			return true;
		}

		internal void Step()
		{
			lastFrame = Time.frameCount;
			bool more = false;
			Engine.busy++;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); }
			finally { Engine.busy--; }
			if (!more)
			{
				done = true;
				return;
			}
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds w)
				resumeAt = Time.now + w.seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	// No assets ship with the stand-in: every request is done at once and finds nothing.
	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get { return null; } }
	}

	public static class Resources
	{
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { isDone = true, progress = 1f }; }
	}
}
