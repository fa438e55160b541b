// Stand-in for the Prime31 Google Play billing plug-in: GoogleIAB. It answers unpaid: billing supported, the asked
// products with no purchase, and every purchase fails. Not Prime31's code.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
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
			Console.WriteLine("[GoogleIAB stand-in] purchaseProduct " + sku + ": fails, no payment is taken");
			GoogleIABManager.PurchaseFailed("Purchase failed: the billing stand-in takes no payment", 6);
		}
	}
}
