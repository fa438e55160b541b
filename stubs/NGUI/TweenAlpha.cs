// Stand-in for the NGUI plug-in: TweenAlpha, which fades the widgets of an object over time. Not NGUI's code.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	float from, to, duration, elapsed;

	// Fades the widgets on go (a label) from its alpha to `alpha` over `duration` seconds (reuses go's TweenAlpha).
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		tween.from = go.GetComponent<UIWidget>().alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = Mathf.Clamp01(elapsed / duration);
		foreach (UIWidget w in GetComponents<UIWidget>()) w.alpha = from + (to - from) * f;
		if (f >= 1f) enabled = false;
	}
}
