/*
 * Only logs a line when the Go press event reaches this object.
 */
using UnityEngine;

public class DemoUI : MonoBehaviour {

    void OnGoPressed(GameObject sender) {
        Debug.Log("Go Pressed");
    }
}
