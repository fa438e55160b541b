using UnityEngine;

// On a trigger tagged "Swipe": whether the plane may swipe in the stretch it starts.
public class SectorParameters : MonoBehaviour
{
    public bool canSwipe;
}
