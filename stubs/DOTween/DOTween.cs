// Stand-in for the DOTween plug-in (DG.Tweening): DOTween.To, getter/setter delegates and the frame runner. Not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public static class DOTween
	{
		// Tweens a float from the getter's current value to endValue over duration seconds.
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = getter();
			return new Tweener(null, f => setter(start + (endValue - start) * f), duration);
		}
	}

	// A hidden object that advances every tween by the scaled frame time; made again when destroyed.
	internal class DOTweenRunner : MonoBehaviour
	{
		static DOTweenRunner runner;
		readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener tween)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
			runner.tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tweener t in tweens.ToArray()) t.Advance(Time.deltaTime);
			tweens.RemoveAll(t => t.finished);
		}
	}
}
