/*
 * Registers with UiManager at Start, then shows each given message by fading its child label in
 * and hiding it at once after displayDuration seconds.
 */
using UnityEngine;

public class DeathMessage : MonoBehaviour {

    private UILabel _lblDeathMessage;

	// Use this for initialization
	void Start () {
        _lblDeathMessage = GetComponentInChildren<UILabel>();
        UiManager.Instance.DeathMessage = this;
	}

    public void DisplayDeathMessage(string message, float fadeInTime = 1.5f, float displayDuration = 2f) {
        _lblDeathMessage.text = message;
        TweenAlpha.Begin(_lblDeathMessage.gameObject, fadeInTime, 1.0f);
        // Cancelling first means a newer message restarts the hide timer instead of being cut off
        // by an older one.
        CancelInvoke("HideLabel");
        Invoke("HideLabel", displayDuration);
    }

    void HideLabel() {
        _lblDeathMessage.alpha = 0;
    }
}
