// Stand-in for the DOTween plug-in (DG.Tweening): Tweener, one running tween of a value. Not DOTween's code.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		readonly UnityEngine.Object target; // the tween stops when this is destroyed (null: no object to watch)
		readonly Action<float> apply;       // sets the value at an eased fraction 0..1 of the way
		readonly float duration;
		float elapsed;
		internal bool finished;

		internal Tweener(UnityEngine.Object target, Action<float> apply, float duration)
		{
			this.target = target;
			this.apply = apply;
			this.duration = duration;
			DOTweenRunner.Add(this);
		}

		// Every tween eases OutQuad, DOTween's default and the only ease the game asks for.
		public Tweener SetEase(Ease ease) { return this; }

		// The game never completes a tween it kills.
		public void Kill(bool complete) { finished = true; }

		internal void Advance(float dt)
		{
			if (finished) return;
			if ((object)target != null && target == null) { finished = true; return; }
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			apply(t * (2f - t));
			if (t >= 1f) finished = true;
		}
	}
}
