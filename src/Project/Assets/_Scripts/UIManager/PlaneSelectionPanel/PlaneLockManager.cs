/*
 * Sets up one plane's purchase tile when the scene starts: if the DB value under Key is 0, it
 * shows the UnlockImage child, gives the purchase button the "btn-purchased" background and hides
 * its label. ShowUnlockImage shows the image later.
 */
using UnityEngine;

public class PlaneLockManager : MonoBehaviour {
    public string Key;
    public GameObject ActiveSprite;
    public UIButton PurchaseButton;

	// Use this for initialization
	void Start () {
		// The object with exactly this name, leading space included, skips all lock setup.
		if(transform.name==" 5Sprite_originalPlane") {
			return;
		}
        
        // Expects an "UnlockImage" child here and "Background" and "Label" children under
        // PurchaseButton.
        GameObject unlockableImage = gameObject.transform.FindChild("UnlockImage").gameObject;
        
        UISprite  background = PurchaseButton.gameObject.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel   label = PurchaseButton.gameObject.transform.FindChild("Label").GetComponent<UILabel>();

        // Hidden first so that only a 0 value leaves it visible.
        unlockableImage.SetActive(false);
        if (DB.getIntForKey(Key) == 0)
        {
            unlockableImage.SetActive(true);
            background.spriteName = "btn-purchased";
            label.gameObject.SetActive(false);
        }
	}
    public void ShowUnlockImage()
    {
        GameObject unlockableImage = gameObject.transform.FindChild("UnlockImage").gameObject;
        unlockableImage.SetActive(true);
    }
}
