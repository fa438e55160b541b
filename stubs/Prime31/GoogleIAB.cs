// Stand-in for the Prime31 Google Play billing plug-in: GoogleIAB. It answers unpaid: billing supported, the asked
// products with no purchase, and every purchase fails (only a test's own hook makes one succeed). Not Prime31's code.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
		static bool purchaseSucceedsForTests;

		// For tests only: from now on a purchase succeeds (true) or fails (false, the default).
		public static void SetPurchaseSucceedsForTests(bool succeeds)
		{
			purchaseSucceedsForTests = succeeds;
		}

		public static void init(string publicKey)
		{
			Console.WriteLine("[GoogleIAB stand-in] init: billing supported");
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			Console.WriteLine("[GoogleIAB stand-in] queryInventory " + string.Join(", ", skus) + ": no purchases");
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
			GoogleIABManager.InventoryReceived(new List<GooglePurchase>(), infos);
		}

		public static void purchaseProduct(string sku)
		{
			if (purchaseSucceedsForTests)
			{
				Console.WriteLine("[GoogleIAB stand-in] purchaseProduct " + sku + ": succeeds (test hook)");
				GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			}
			else
			{
				Console.WriteLine("[GoogleIAB stand-in] purchaseProduct " + sku + ": fails, no payment is taken");
				GoogleIABManager.PurchaseFailed("Purchase failed: the billing stand-in takes no payment", 6);
			}
		}
	}
}
