// Stand-in for the OpenIAB billing plug-in: it answers unpaid, one frame later, with every SKU priced "$0.99".
// Only a SKU a test puts in OpenIAB.paid is bought and owned.
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB
	{
		private const string ExamplePrice = "$0.99";

		public static HashSet<string> paid = new HashSet<string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		public static void init(Options options)
		{
			OpenIABEventManager.QueueBillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			Inventory inventory = new Inventory();
			foreach (string sku in skus)
			{
				inventory.Add(new SkuDetails(sku, ExamplePrice));
				if (paid.Contains(sku))
				{
					inventory.Add(new Purchase(sku));
				}
			}
			OpenIABEventManager.QueueQueryInventorySucceeded(inventory);
		}

		public static void purchaseProduct(string sku)
		{
			if (paid.Contains(sku))
			{
				OpenIABEventManager.QueuePurchaseSucceeded(new Purchase(sku));
			}
			else
			{
				OpenIABEventManager.QueuePurchaseFailed(1, "unpaid");
			}
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.QueueConsumePurchaseSucceeded(purchase);
		}

		public static void restoreTransactions()
		{
			OpenIABEventManager.QueueRestoreSucceeded();
		}
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}
}
