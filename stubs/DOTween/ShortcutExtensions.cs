// Stand-in for the DOTween plug-in (DG.Tweening): the Transform shortcuts DOLocalMove and DOLocalMoveX. Not DOTween's code.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return new Tweener(target, f => target.localPosition = start + (endValue - start) * f, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			float start = target.localPosition.x;
			return new Tweener(target, f =>
			{
				Vector3 p = target.localPosition;
				p.x = start + (endValue - start) * f;
				target.localPosition = p;
			}, duration);
		}
	}
}
