// Stand-in for the DOTween plug-in (DG.Tweening): Ease, the easing curves used. Not DOTween's code.
namespace DG.Tweening
{
	/// <summary>
	/// Only OutQuad here; DOTween's Ease has many more curves.
	/// </summary>
	public enum Ease { OutQuad }
}
