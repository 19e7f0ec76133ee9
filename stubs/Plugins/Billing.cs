// Stands in for the in-app billing plugin: prices from a local table; a purchase is always answered unpaid.
using System.Collections.Generic;
using System.Globalization;

public class BillingManager : UnityEngine.MonoBehaviour
{
	/// <summary>Prices in won by product, keyed by the id past its store prefix (the part before the first '_').</summary>
	static readonly Dictionary<string, int> PRICES = new Dictionary<string, int>
	{
		{ "coin_200", 1900 }, { "coin_550", 4900 }, { "coin_1320", 9900 }, { "coin_3450", 24900 }, { "coin_7200", 49900 },
		{ "coin_15600", 99000 }, { "gem_199", 19900 }, { "gem_999", 99000 }, { "bikini", 19900 }, { "coin_999", 9900 },
		{ "coin_1999", 19900 }, { "coin_2640", 9900 }, { "bikini_gem_99", 19900 }
	};
	/// <summary>One girl's outfit: "bikini" and her two-digit number.</summary>
	const int BIKINI_SINGLE_PRICE = 2900;

	public delegate void PurchasedHandler(string id);

	/// <summary>Never fired: no payment is ever taken here.</summary>
	public event PurchasedHandler onPurchased;

	public static BillingManager Instance { get { return SA_Singleton<BillingManager>.instance; } }

	/// <summary>The shown price, e.g. "₩9,900"; empty for an unknown product.</summary>
	public string Price(string id)
	{
		int price;
		string product = id.Substring(id.IndexOf('_') + 1);
		if (!PRICES.TryGetValue(product, out price) && product.Length == 8 && product.StartsWith("bikini") && char.IsDigit(product[6]) && char.IsDigit(product[7]))
		{
			price = BIKINI_SINGLE_PRICE;
		}
		return price > 0 ? "₩" + price.ToString("N0", CultureInfo.InvariantCulture) : string.Empty;
	}

	public void Purchase(string id)
	{
		PluginCalls.Record("BillingManager.Purchase(" + id + ") unpaid");
	}
}
