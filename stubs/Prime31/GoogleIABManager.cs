// Stand-in for the Prime31 Google Play billing plug-in: GoogleIABManager, the store's answers as events, raised a frame after the call. Not Prime31's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		static GoogleIABManager instance;
		readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>(); // (frame asked, answer)

		static void Queue(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GoogleIABManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GoogleIABManager>();
			}
			instance.queued.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
		}

		internal static void BillingSupported()
		{
			Queue(() => billingSupportedEvent?.Invoke());
		}

		internal static void InventoryReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			Queue(() => queryInventorySucceededEvent?.Invoke(purchases, skus));
		}

		internal static void PurchaseFailed(string error, int response)
		{
			Queue(() => purchaseFailedEvent?.Invoke(error, response));
		}

		// Raises the answers asked in an earlier frame.
		void Update()
		{
			List<KeyValuePair<int, Action>> due = queued.FindAll(q => q.Key < Time.frameCount);
			queued.RemoveAll(q => q.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> q in due) q.Value();
		}
	}
}
