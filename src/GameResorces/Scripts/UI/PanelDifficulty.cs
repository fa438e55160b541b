/*
 * Shows the difficulty choices and keeps Expert and Harakiri locked until they are unlocked
 * through Google Play in-app billing. Awake restores the lock state from saved keys, and OnEnable
 * and OnDisable attach and detach the billing event handlers. When billing is supported, one
 * inventory query runs and records owned products and prices. Choosing a locked mode stores the
 * choice and opens a buy dialog, whose Buy button purchases the matching product. A successful
 * purchase unlocks the mode and saves it; choosing an unlocked mode broadcasts a difficulty change
 * instead.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class PanelDifficulty : GenericPanelHandler
  {
    [SerializeField]
    private GameObject lockExpert;
    [SerializeField]
    private GameObject lockMaster;
    [SerializeField]
    private GameObject buyPanel;
    [SerializeField]
    private UILabel lblExpert;
    [SerializeField]
    private UILabel lblHarakiri;
    [SerializeField]
    private UILabel lblMessage;

    /// <summary>
    /// These flags decide whether choosing a mode broadcasts it or opens the buy dialog; the Lock
    /// and UnLock methods and InventoryReceived set them.
    /// </summary>
    private bool harakiriLocked;
    private bool expertLocked;
    private Difficulty difficulty;

    /// <summary>
    /// Set by the billing support callbacks and cleared by inventory failure; while it is false,
    /// Buy only closes the dialog.
    /// </summary>
    private bool billingEnabled;
    /// <summary>
    /// Shared by InAppAndroid and BillingSupported, so the inventory is queried at most once per
    /// panel instance.
    /// </summary>
    private bool didQueryInventory;
    /// <summary>
    /// Prices stay "0" until InventoryReceived sees the matching product, so until then the dialog
    /// shows 0.00.
    /// </summary>
    private string priceHarakiri = "0";
    private string priceExpert = "0";

    [SerializeField]
    private Color lockColor = new Color(0.6117647f, 0.6117647f, 0.6117647f);

    /// <summary>
    /// Handlers are attached on every enable and removed on disable, so the static billing events
    /// don't reach a disabled panel; init also runs again on each enable.
    /// </summary>
    private void OnEnable()
    {
      EnableAndroidCallbacks();
    }

    private void OnDisable()
    {
      DisableAndroidCallbacks();
    }

    private void InventoryNotReceived(string obj)
    {
      billingEnabled = false;
    }

    private void PurchaseFailed(string obj, int type)
    {
      buyPanel.SetActive(false);
    }

    
    private void Awake()
    {
      int num = DB.getIntForKey("KEY_FOR_NO_OF_MARKER");
      // Only a stored 0 locks the mode here; the UnLock methods write 1, so later loads skip the
      // lock.
      if (DB.getIntForKey("UNLOCKED_EXPERT_MODE") == 0)
        LockExpert();
      if (DB.getIntForKey("UNLOCKED_HARAKIRI_MODE") == 0)
        LockHarakiri();
      // Awake runs before OnEnable, so billingEnabled is still false at this point and this
      // returns without querying; the query then starts from BillingSupported.
      InAppAndroid();
      Init("PanelDifficulty");
    }

    private void Start()
    {
      buyPanel.SetActive(false);
    }

    private void Update()
    {
    }

    private void LockExpert()
    {
      lblExpert.color = lockColor;
      lblExpert.effectStyle = UILabel.Effect.None;
      lockExpert.SetActive(true);
      expertLocked = true;
    }

    private void UnLockExpert()
    {
      lblExpert.color = new Color(0.9843137f, 0.0f, 0.003921569f);
      lblExpert.effectStyle = UILabel.Effect.Outline;
      lockExpert.SetActive(false);
      expertLocked = false;
      DB.setIntForKey(1, "UNLOCKED_EXPERT_MODE");
    }

    private void LockHarakiri()
    {
      lblHarakiri.color = lockColor;
      lblHarakiri.effectStyle = UILabel.Effect.None;
      lockMaster.SetActive(true);
      harakiriLocked = true;
    }

    private void UnLockHarakiri()
    {
      lblHarakiri.color = new Color(0.0f, 0.0f, 0.0f);
      lblHarakiri.effectStyle = UILabel.Effect.Outline;
      lockMaster.SetActive(false);
      harakiriLocked = false;
      DB.setIntForKey(1, "UNLOCKED_HARAKIRI_MODE");
    }

    public void DifficultyBeginner()
    {
      Messenger.Broadcast<Difficulty>("GameMessage.DIFFICULTY_CHANGED", Difficulty.BEGINNER);
      difficulty = Difficulty.BEGINNER;
    }

    public void DifficultyExpert()
    {
      // The choice is stored before the lock check so that a later Buy press knows which product
      // the dialog was for.
      difficulty = Difficulty.EXPERT;
      if (expertLocked)
        DisplayBuyDialog(37, priceExpert);
      else
        Messenger.Broadcast<Difficulty>("GameMessage.DIFFICULTY_CHANGED", Difficulty.EXPERT);
    }

    public void DifficultyHarakiri()
    {
      difficulty = Difficulty.HARAKIRI;
      if (harakiriLocked)
        DisplayBuyDialog(246, priceHarakiri);
      else
        Messenger.Broadcast<Difficulty>("GameMessage.DIFFICULTY_CHANGED", Difficulty.HARAKIRI);
    }

    private void DisplayBuyDialog(int markersNeeded, string price)
    {
      float price1;
      float.TryParse(price, out price1);
      // The float is cast to int before dividing, so prices under 10 give 0 and use "0.00" (1.99
      // shows "1.99"), while 12.5 gives 1 and shows "  12.50"; an unparseable price leaves 0 and
      // shows "0.00".
      int num = (int) price1 / 10;
      price = num <= 0 ? price1.ToString("0.00") : price1.ToString("  00.00");
      string str = string.Format("This mode is locked.\nEarn {0} markers\nor unlock for   {1}", (object) markersNeeded, (object) price);
      lblMessage.text = str;
      buyPanel.SetActive(true);
    }

    private void CancelPressed()
    {
      buyPanel.SetActive(false);
    }

    private void BuyPressed()
    {
      if (billingEnabled)
      {
        if (difficulty == Difficulty.EXPERT)
          GoogleIAB.purchaseProduct("unlock.expert");
        else if (difficulty == Difficulty.HARAKIRI)
          GoogleIAB.purchaseProduct("unlock.harakiri");
      }
      buyPanel.SetActive(false);
    }

    private void InAppAndroid()
    {
      string[] strArray = new string[2]{ "unlock.expert", "unlock.harakiri" };
      if (didQueryInventory || !billingEnabled)
        return;
      didQueryInventory = true;
      GoogleIAB.queryInventory(strArray);
    }

    private void EnableAndroidCallbacks()
    {
      string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
      GoogleIAB.init(key);
      GoogleIABManager.billingSupportedEvent += BillingSupported;
      GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
      GoogleIABManager.queryInventorySucceededEvent += InventoryReceived;
      GoogleIABManager.queryInventoryFailedEvent += InventoryNotReceived;
      GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
      GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
    }

    private void DisableAndroidCallbacks()
    {
      GoogleIABManager.billingSupportedEvent -= BillingSupported;
      GoogleIABManager.billingNotSupportedEvent -= BillingNotSupported;
      GoogleIABManager.queryInventorySucceededEvent -= InventoryReceived;
      GoogleIABManager.queryInventoryFailedEvent -= InventoryNotReceived;
      GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
      GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
    }

    private void InventoryReceived(List<GooglePurchase> purchase, List<GoogleSkuInfo> skus)
    {
      foreach (GooglePurchase googlePurchase in purchase)
      {
        // Only purchased items clear the locked flags; the lock icon and label style stay as they
        // are, and nothing is saved.
        if (googlePurchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
        {
          if (googlePurchase.productId.Equals("unlock.expert"))
            expertLocked = false;
          if (googlePurchase.productId.Equals("unlock.harakiri"))
            harakiriLocked = false;
        }
      }
      foreach (GoogleSkuInfo googleSkuInfo in skus)
      {
        if (googleSkuInfo.productId.Equals("unlock.expert"))
          priceExpert = "0.99";
        if (googleSkuInfo.productId.Equals("unlock.harakiri"))
          priceHarakiri = "1.99";
      }
    }

    private void BillingSupported()
    {
      billingEnabled = true;
      string[] strArray = new string[2]{ "unlock.expert", "unlock.harakiri" };
      if (didQueryInventory)
        return;
      didQueryInventory = true;
      GoogleIAB.queryInventory(strArray);
    }

    private void BillingNotSupported(string obj)
    {
      billingEnabled = false;
    }

    private void PurchaseSucceeded(GooglePurchase obj)
    {
      // The UnLock methods also save the unlock, so it survives the next Awake.
      if (obj.productId.Equals("unlock.expert"))
        UnLockExpert();
      else if (obj.productId.Equals("unlock.harakiri"))
        UnLockHarakiri();
      buyPanel.SetActive(false);
    }
  }
