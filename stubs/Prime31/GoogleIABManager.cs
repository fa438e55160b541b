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
			Queue(() => { foreach (Action h in Live(billingSupportedEvent)) h(); });
		}

		internal static void InventoryReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			Queue(() => { foreach (var h in Live(queryInventorySucceededEvent)) h(purchases, skus); });
		}

		internal static void PurchaseFailed(string error, int response)
		{
			Queue(() => { foreach (var h in Live(purchaseFailedEvent)) h(error, response); });
		}

		// Raises the answers asked in an earlier frame.
		void Update()
		{
			List<KeyValuePair<int, Action>> due = queued.FindAll(q => q.Key < Time.frameCount);
			queued.RemoveAll(q => q.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> q in due) q.Value();
		}

		// The listeners, less those whose object was destroyed without unsubscribing (a test's world reset).
		static List<T> Live<T>(T handlers) where T : Delegate
		{
			List<T> live = new List<T>();
			if (handlers == null) return live;
			foreach (Delegate d in handlers.GetInvocationList())
			{
				UnityEngine.Object owner = d.Target as UnityEngine.Object;
				if ((object)owner == null || owner != null) live.Add((T)d);
			}
			return live;
		}
	}
}
