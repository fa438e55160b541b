// Stand-in for the NGUI plug-in: UIProgressBar, a 0..1 value that tells its listeners when it changes. Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp(value, 0f, 1f);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar before = current;
			current = this;
			foreach (EventDelegate d in new List<EventDelegate>(onChange)) d.Execute();
			current = before;
		}
	}

	public override string Describe()
	{
		return "value=" + UIWidget.Number(mValue);
	}
}
