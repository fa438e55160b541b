// Stand-in for the DOTween plug-in (DG.Tweening): Tweener, one running tween of a value. Not DOTween's code.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tweener
	{
		readonly UnityEngine.Object target; // the tween stops when this is destroyed (null: no object to watch)
		readonly bool hasTarget;
		readonly Action<float> apply;       // sets the value at an eased fraction 0..1 of the way
		readonly float duration;
		float elapsed;
		Ease ease = Ease.OutQuad;           // DOTween's default ease
		internal bool finished;

		internal Tweener(UnityEngine.Object target, Action<float> apply, float duration)
		{
			this.target = target;
			hasTarget = (object)target != null;
			this.apply = apply;
			this.duration = duration;
			DOTweenRunner.Add(this);
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public void Kill(bool complete = false)
		{
			if (finished) return;
			if (complete && !TargetGone()) apply(1f);
			finished = true;
		}

		bool TargetGone()
		{
			return hasTarget && target == null;
		}

		internal void Advance(float dt)
		{
			if (finished) return;
			if (TargetGone()) { finished = true; return; }
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
			apply(ease == Ease.Linear ? t : t * (2f - t));
			if (t >= 1f) finished = true;
		}
	}
}
