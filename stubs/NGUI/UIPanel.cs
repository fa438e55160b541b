// Stand-in for the NGUI plug-in: UIPanel, a group of widgets (the scripts only hold it). Not NGUI's code.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
