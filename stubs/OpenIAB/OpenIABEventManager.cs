// Stand-in for the OpenIAB billing plug-in's event manager: answers queued on one frame are raised in Update on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public class OpenIABEventManager : MonoBehaviour
	{
#pragma warning disable 0067
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<string> transactionRestoredEvent;
		public static event Action restoreSucceededEvent;
		public static event Action<string> restoreFailedEvent;
#pragma warning restore 0067

		private class Answer
		{
			public int frame;
			public Action send;
		}

		private static OpenIABEventManager instance;
		private static List<Answer> pending = new List<Answer>();

		private static void Queue(Action send)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("OpenIABEventManager");
				instance = go.AddComponent<OpenIABEventManager>();
				DontDestroyOnLoad(go);
			}
			pending.Add(new Answer { frame = Time.frameCount, send = send });
		}

		private void Update()
		{
			List<Answer> due = pending.FindAll(a => a.frame < Time.frameCount);
			pending.RemoveAll(a => a.frame < Time.frameCount);
			foreach (Answer answer in due)
			{
				answer.send();
			}
		}

		internal static void QueueBillingSupported()
		{
			Queue(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
		}

		internal static void QueueQueryInventorySucceeded(Inventory inventory)
		{
			Queue(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory); });
		}

		internal static void QueuePurchaseSucceeded(Purchase purchase)
		{
			Queue(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
		}

		internal static void QueuePurchaseFailed(int errorCode, string error)
		{
			Queue(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, error); });
		}

		internal static void QueueConsumePurchaseSucceeded(Purchase purchase)
		{
			Queue(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); });
		}

		internal static void QueueRestoreSucceeded()
		{
			Queue(() => { if (restoreSucceededEvent != null) restoreSucceededEvent(); });
		}
	}
}
