/*
 * Keeps this object at Target's position shifted by XOffset and YOffset, with Target's z.
 */
using UnityEngine;

public class SetPosition : MonoBehaviour {

    public GameObject Target;
    public float XOffset;
    public float YOffset;

    /// <summary>
    /// Setting it in Awake places the object before the first frame; Update then follows Target.
    /// </summary>
    void Awake() {
        this.gameObject.transform.position = new Vector3(Target.transform.position.x + XOffset, Target.transform.position.y + YOffset, Target.transform.position.z);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update () {
        this.gameObject.transform.position = new Vector3(Target.transform.position.x + XOffset, Target.transform.position.y + YOffset, Target.transform.position.z);
	}
}
