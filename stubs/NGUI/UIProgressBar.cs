// Stand-in for the NGUI plug-in: UIProgressBar, a 0..1 value that tells its listeners when it changes. Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			foreach (EventDelegate d in onChange) d.Execute();
		}
	}

	public override string Describe()
	{
		return "value=" + UIWidget.Number(mValue);
	}
}
