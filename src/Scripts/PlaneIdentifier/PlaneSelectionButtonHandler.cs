/*
 * Shows the right control for the plane announced by the last PLANE_SELECTED message: an enabled
 * Buy button, a disabled "Locked" button with the marker shortfall, a Selected label, or a Select
 * button. The cached PlaneInfo is what BuyPressed hands to UIController.Buyplane and what
 * SelectPressed stores as the chosen plane index.
 */
using UnityEngine;

public class PlaneSelectionButtonHandler : MonoBehaviour {

    [SerializeField]
    UIController ui;

    [SerializeField]
    UIButton btnObjBuy;

    [SerializeField]
    GameObject btnObjSelect;

    [SerializeField]
    GameObject lblObjSelected;

    PlaneInfo planeInfo;
    
    void OnEnable() {
        Messenger.AddListener<PlaneInfo>("GameMessage.PLANE_SELECTED", PlaneSelected);
    }

    //unsubscribe
    void OnDisable() {
        Messenger.RemoveListener<PlaneInfo>("GameMessage.PLANE_SELECTED", PlaneSelected);
    
    }

    void PlaneSelected(PlaneInfo info) {
        planeInfo = info;
        btnObjBuy.gameObject.SetActive(false);
        btnObjSelect.SetActive(false);
        // All three controls are hidden first so that exactly one branch below decides what is
        // visible.
        lblObjSelected.SetActive(false);


		if(PlaneIdentifier.PlaneIsLocked(info))
		{
            int nRequiredMarkers = info.markerUnlockRequirement;
            int nCurrentMarkers = DB.getIntForKey("KEY_FOR_NO_OF_MARKER");
            

            // For example, 10 required and 7 held disables the button and shows "Locked! 3 Markers
            // Needed"; 7 required and 10 held enables it.
            if (nRequiredMarkers <= nCurrentMarkers) 
            {
                //activate buy button
                btnObjBuy.gameObject.SetActive(true);
                btnObjBuy.isEnabled = true;
                UILabel buyLabel = btnObjBuy.GetComponentInChildren<UILabel>();
                // N0 adds group separators and no decimals, so a price of 12500 reads "Buy 12,500"
                // under an English culture.
                buyLabel.text = "Buy " + string.Format("{0:N0}", info.price);
            }
            else 
            {
                //not enough markers, disable buy plane button
                btnObjBuy.gameObject.SetActive(true);
                btnObjBuy.isEnabled = false;
                
                UILabel buyLabel = btnObjBuy.GetComponentInChildren<UILabel>();
                int nSurplusMarkers = nRequiredMarkers - nCurrentMarkers;
                buyLabel.text = "Locked! " + nSurplusMarkers + " Markers Needed";
            }   
		}
		else if( PlaneIdentifier.PlaneIsActive(info))
		{
		    lblObjSelected.SetActive(true);
		}
		else
		{
		    btnObjSelect.SetActive(true);
		}

    }

    public void BuyPressed()
    {
        Debug.Log("buyplane"+(int)planeInfo.id);
        ui.Buyplane(planeInfo);
    }
    public void SelectPressed()
    {
        DB.setIntForKey((int)planeInfo.id,"KEY_FOR_INDEX_OF_SELECTED_PLANE");
        btnObjBuy.gameObject.SetActive(false);
        btnObjSelect.SetActive(false);
        lblObjSelected.SetActive(true);
    }
}
