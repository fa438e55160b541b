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
	float time = 1f, delay, elapsed, lastFraction;
	bool started, done;

	Vector3[] points;   // Move: the straight segments walked, from where the object stood
	float[] lengths;    // Move: length of the segment ending at each point
	float total;
	Vector3 amount;     // RotateBy: degrees; RotateTo: start angles
	Vector3 endAngles;  // RotateTo
	Color from, to;     // Value

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// "position" (Vector3 or Transform) or "path" (Vector3[]); "time", "delay", "easetype", "looktarget", "orienttopath".
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	// "x", "y", "z" or "amount": full turns about the object's own axes; "time", "delay", "easetype".
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

	// "rotation" (Vector3 angles or a Transform to match); "time", "delay", "easetype".
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

	// "from", "to" (Color), "onupdate" (a method sent the value each frame), "onupdatetarget", "time", "delay", "easetype".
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
		if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		if (args.Contains("easetype"))
		{
			object e = args["easetype"];
			tween.ease = e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e, true) : (EaseType)e;
		}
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
		float t = time > 0f ? Mathf.Clamp((elapsed - delay) / time, 0f, 1f) : 1f;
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
				object p = args["position"];
				Vector3[] nodes = args["path"] as Vector3[];
				if (nodes == null && p is Transform) nodes = new Vector3[] { ((Transform)p).position };
				if (nodes == null && p is Vector3) nodes = new Vector3[] { (Vector3)p };
				if (nodes == null) { Stop(); return; } // no path (GetPath found none) and no position
				bool startsHere = nodes.Length > 0 && (nodes[0] - here).magnitude < 0.0001f;
				points = new Vector3[nodes.Length + (startsHere ? 0 : 1)];
				points[0] = here;
				Array.Copy(nodes, startsHere ? 1 : 0, points, 1, points.Length - 1);
				lengths = new float[points.Length];
				for (int i = 1; i < points.Length; i++) { lengths[i] = (points[i] - points[i - 1]).magnitude; total += lengths[i]; }
				break;
			case Kind.RotateBy:
				if (args.Contains("amount")) amount = (Vector3)args["amount"];
				if (args.Contains("x")) amount.x = Convert.ToSingle(args["x"]);
				if (args.Contains("y")) amount.y = Convert.ToSingle(args["y"]);
				if (args.Contains("z")) amount.z = Convert.ToSingle(args["z"]);
				amount = amount * 360f;
				break;
			case Kind.RotateTo:
				object r = args["rotation"];
				amount = transform.eulerAngles;
				endAngles = r is Transform ? ((Transform)r).eulerAngles : (Vector3)r;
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
				if (args.Contains("orienttopath") && Convert.ToBoolean(args["orienttopath"]))
				{
					Vector3 ahead = PointAt(Mathf.Min(f + 0.05f, 1f));
					if ((ahead - pos).magnitude > 0.0001f) transform.LookAt(ahead);
				}
				object look = args["looktarget"];
				if (look is Transform) transform.LookAt(((Transform)look).position);
				else if (look is Vector3) transform.LookAt((Vector3)look);
				break;
			case Kind.RotateBy:
				transform.Rotate(amount * (f - lastFraction));
				break;
			case Kind.RotateTo:
				transform.eulerAngles = new Vector3(Angle(amount.x, endAngles.x, f), Angle(amount.y, endAngles.y, f), Angle(amount.z, endAngles.z, f));
				break;
			case Kind.Value:
				Color c = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f,
					from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
				GameObject receiver = args["onupdatetarget"] as GameObject;
				if (receiver == null) receiver = gameObject;
				if (args["onupdate"] is string) receiver.SendMessage((string)args["onupdate"], c, SendMessageOptions.DontRequireReceiver);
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

	// From a to b the short way round, fraction f.
	static float Angle(float a, float b, float f)
	{
		float d = ((b - a) % 360f + 540f) % 360f - 180f;
		return a + d * f;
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
