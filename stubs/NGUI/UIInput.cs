// Stand-in for the NGUI plug-in: UIInput, a text field. Not NGUI's code.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";

	public override string Describe()
	{
		return "value=" + UIWidget.Quote(value);
	}
}
