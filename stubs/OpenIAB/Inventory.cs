// Stand-in for the OpenIAB billing plug-in's inventory, SKU details and purchases.
using System.Collections.Generic;

namespace OnePF
{
	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string Price { get; private set; }

		internal SkuDetails(string sku, string price)
		{
			Sku = sku;
			Price = price;
		}
	}

	public class Purchase
	{
		public string Sku { get; private set; }

		internal Purchase(string sku)
		{
			Sku = sku;
		}

		public override string ToString()
		{
			return "Purchase " + Sku;
		}
	}

	public class Inventory
	{
		private readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();
		private readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

		internal Inventory()
		{
		}

		internal void Add(SkuDetails skuDetails)
		{
			details[skuDetails.Sku] = skuDetails;
		}

		internal void Add(Purchase purchase)
		{
			purchases[purchase.Sku] = purchase;
		}

		public SkuDetails GetSkuDetails(string sku)
		{
			SkuDetails skuDetails;
			return details.TryGetValue(sku, out skuDetails) ? skuDetails : null;
		}

		public Purchase GetPurchase(string sku)
		{
			Purchase purchase;
			return purchases.TryGetValue(sku, out purchase) ? purchase : null;
		}

		public override string ToString()
		{
			return "Inventory: " + details.Count + " SKUs, " + purchases.Count + " owned";
		}
	}
}
