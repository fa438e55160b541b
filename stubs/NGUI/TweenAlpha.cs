// Stand-in for the NGUI plug-in: TweenAlpha, which fades the widgets of an object over time. Not NGUI's code.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	float elapsed;

	// Fades the widgets on go from their current alpha to `alpha` over `duration` seconds (reuses go's TweenAlpha).
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.alpha : alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f)
		{
			tween.Apply(alpha);
			tween.enabled = false;
		}
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
		Apply(from + (to - from) * f);
		if (f >= 1f) enabled = false;
	}

	void Apply(float a)
	{
		foreach (UIWidget w in GetComponents<UIWidget>()) w.alpha = a;
	}
}
