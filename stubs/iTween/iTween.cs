// Stand-in for the iTween plug-in: iTween (Hash, MoveTo, RotateBy, RotateTo, ValueTo, EaseType). Not iTween's code.
using System;
using System.Collections;
using UnityEngine;

// One running tween: a component on the moved object that advances in Update and removes itself when done.
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutQuint, easeOutSine, easeInOutSine, easeOutCirc, easeOutExpo, easeInOutExpo }

	enum Kind { Move, RotateBy, RotateTo, Value }

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo; // iTween's default
	float time, delay, elapsed, lastFraction;
	bool started, done;

	Vector3[] points;   // Move: the straight segments walked, from where the object stood
	float[] lengths;    // Move: length of the segment ending at each point
	float total;
	Vector3 amount;     // RotateBy: degrees about z; RotateTo: start angles
	Vector3 endAngles;  // RotateTo
	Color from, to;     // Value

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// "position" (Vector3) or "path" (Vector3[]); "time", "delay", "easetype", "looktarget" (Transform), "orienttopath".
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	// "z": full turns about the object's own z axis; "time", "delay", "easetype".
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

	// "rotation" (a Transform to match); "time", "delay", "easetype".
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	// "from", "to" (Color), "onupdate" (a method of the object sent the value each frame), "time", "delay", "easetype".
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	static void Launch(GameObject target, Kind kind, Hashtable raw)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in raw) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		if (kind != Kind.Value) // a new move or rotation takes over from the one running on the object
			foreach (iTween other in target.GetComponents<iTween>())
				if (!other.done && other.kind != Kind.Value && (other.kind == Kind.Move) == (kind == Kind.Move))
					other.Stop();
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Convert.ToSingle(args["time"]); // every call gives one
		if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype")) tween.ease = (EaseType)args["easetype"];
	}

	void Stop()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) { started = true; Begin(); if (done) return; }
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Apply(Ease(ease, t));
		if (t >= 1f) Stop();
	}

	// Reads the start values when the tween starts, after its delay, as iTween does.
	void Begin()
	{
		switch (kind)
		{
			case Kind.Move:
				Vector3 here = transform.position;
				Vector3[] nodes = args["path"] as Vector3[];
				if (nodes == null && args["position"] is Vector3 p) nodes = new Vector3[] { p };
				if (nodes == null) { Stop(); return; } // no path (GetPath found none) and no position
				bool startsHere = (nodes[0] - here).magnitude < 0.0001f;
				points = new Vector3[nodes.Length + (startsHere ? 0 : 1)];
				points[0] = here;
				Array.Copy(nodes, startsHere ? 1 : 0, points, 1, points.Length - 1);
				lengths = new float[points.Length];
				for (int i = 1; i < points.Length; i++) { lengths[i] = (points[i] - points[i - 1]).magnitude; total += lengths[i]; }
				break;
			case Kind.RotateBy:
				amount = new Vector3(0f, 0f, Convert.ToSingle(args["z"]) * 360f);
				break;
			case Kind.RotateTo:
				amount = transform.eulerAngles;
				endAngles = ((Transform)args["rotation"]).eulerAngles;
				break;
			case Kind.Value:
				from = (Color)args["from"];
				to = (Color)args["to"];
				break;
		}
	}

	void Apply(float f)
	{
		switch (kind)
		{
			case Kind.Move:
				Vector3 pos = PointAt(f);
				transform.position = pos;
				if (args["orienttopath"] is true)
				{
					Vector3 ahead = PointAt(Mathf.Min(f + 0.05f, 1f));
					if ((ahead - pos).magnitude > 0.0001f) transform.LookAt(ahead);
				}
				if (args["looktarget"] is Transform look) transform.LookAt(look.position);
				break;
			case Kind.RotateBy:
				transform.Rotate(0f, 0f, amount.z * (f - lastFraction));
				break;
			case Kind.RotateTo:
				transform.eulerAngles = new Vector3(Mathf.LerpAngle(amount.x, endAngles.x, f), Mathf.LerpAngle(amount.y, endAngles.y, f), Mathf.LerpAngle(amount.z, endAngles.z, f));
				break;
			case Kind.Value:
				Color c = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
					from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
				SendMessage((string)args["onupdate"], c, SendMessageOptions.DontRequireReceiver);
				break;
		}
		lastFraction = f;
	}

	// The point at fraction f of the path's length, walking its straight segments.
	Vector3 PointAt(float f)
	{
		float d = f * total;
		for (int i = 1; i < points.Length; i++)
		{
			if (d <= lengths[i] || i == points.Length - 1)
				return lengths[i] > 0f ? Vector3.Lerp(points[i - 1], points[i], d / lengths[i]) : points[i];
			d -= lengths[i];
		}
		return points[points.Length - 1];
	}

	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
			default: return t;
		}
	}
}
