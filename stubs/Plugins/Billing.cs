// Stands in for the in-app billing plugin: prices from a local table; a purchase is always answered unpaid.
using System.Collections.Generic;
using System.Globalization;

public class BillingManager : UnityEngine.MonoBehaviour
{
	const string BIKINI = "thekingoflove_bikini";

	/// <summary>Prices in won of the product ids the game sells; a single girl's bikini is BIKINI + two digits.</summary>
	static readonly Dictionary<string, int> PRICES = new Dictionary<string, int>
	{
		{ "thekingoflove_coin_200", 1900 }, { "thekingoflove_coin_550", 4900 }, { "thekingoflove_coin_1320", 9900 },
		{ "thekingoflove_coin_3450", 24900 }, { "thekingoflove_coin_7200", 49900 }, { "thekingoflove_coin_15600", 99000 },
		{ "thekingoflove_gem_199", 19900 }, { "thekingoflove_gem_999", 99000 }, { BIKINI, 19900 },
		{ "thekingoflove_coin_999", 9900 }, { "thekingoflove_coin_1999", 19900 }, { "thekingoflove_coin_2640", 9900 },
		{ "thekingoflove_bikini_gem_99", 19900 }
	};
	const int BIKINI_SINGLE_PRICE = 2900;

	public delegate void PurchasedHandler(string id);

	/// <summary>Fired only by SimulatePurchaseForTest: no payment is ever taken here.</summary>
	public event PurchasedHandler onPurchased;

	public static BillingManager Instance { get { return SA_Singleton<BillingManager>.instance; } }

	/// <summary>The shown price, e.g. "₩9,900"; empty for an unknown product.</summary>
	public string Price(string id)
	{
		int price;
		if (!PRICES.TryGetValue(id, out price) && id.StartsWith(BIKINI) && id.Length == BIKINI.Length + 2 && char.IsDigit(id[BIKINI.Length]) && char.IsDigit(id[BIKINI.Length + 1]))
		{
			price = BIKINI_SINGLE_PRICE;
		}
		return price > 0 ? "₩" + price.ToString("N0", CultureInfo.InvariantCulture) : string.Empty;
	}

	public void Purchase(string id)
	{
		PluginCalls.Record("BillingManager.Purchase(" + id + ") unpaid");
	}

	/// <summary>For tests only: acts as if the store confirmed a payment for id. Nothing in the game or host calls it.</summary>
	public void SimulatePurchaseForTest(string id)
	{
		PluginCalls.Record("BillingManager.SimulatePurchaseForTest(" + id + ")");
		if (onPurchased != null)
		{
			onPurchased(id);
		}
	}
}
