/*
 * Snaps this object onto Target's world position each time it is enabled.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour {

    public GameObject Target;

    void OnEnable() {
        this.gameObject.transform.position = Target.transform.position;
    }
}
