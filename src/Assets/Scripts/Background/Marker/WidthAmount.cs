/*
 * Holds one float, _Amount, set on a game object from the inspector.
 */
using UnityEngine;

public class WidthAmount : MonoBehaviour
{
    public float _Amount;
}
