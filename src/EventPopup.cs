/*
 * Offers a purchase of one of three product ids. Each id turns on its own entry in objEvent and
 * shows its price from BillingManager. The id is then stored in item, and OK passes it to
 * Purchase. Show with no argument reads AppData.EventType, while Show(type) uses the given id and
 * also handles the bikini gem product.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventPopup : BasePopup
{
	#region Public Fields
	public Text txtPrice;
	public GameObject[] objEvent;
	#endregion

	#region Properties
	public static EventPopup Instance { get; private set; }
	#endregion

	#region Private Fields
	string item;
	#endregion

	#region Unity Framework
	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
	#endregion

	public override void Show()
	{
		base.Show();

		// Any other stored value, including an empty one, is replaced by the 1999 product and
		// saved back before the price is looked up.
		if (AppData.EventType != "thekingoflove_coin_2640" && AppData.EventType != "thekingoflove_coin_1999")
		{
			AppData.EventType = "thekingoflove_coin_1999";
		}

		txtPrice.text = BillingManager.Instance.Price(AppData.EventType);

		if (AppData.EventType == "thekingoflove_coin_2640")
		{
			objEvent[0].SetActive(true);
			objEvent[1].SetActive(false);
			objEvent[2].SetActive(false);
		}
		else if(AppData.EventType == "thekingoflove_coin_1999")
		{
			objEvent[0].SetActive(false);
			objEvent[1].SetActive(true);
			objEvent[2].SetActive(false);
		}
		item = AppData.EventType;
	}

	public void Show(string type)
	{
		base.Show();

		txtPrice.text = BillingManager.Instance.Price(type);

		// Exactly one of the three objEvent entries stays active. An id that matches no branch
		// leaves the panels as they were, but it is still stored in item.
		if (type == "thekingoflove_coin_2640")
		{
			objEvent[0].SetActive(true);
			objEvent[1].SetActive(false);
			objEvent[2].SetActive(false);
		}
		else if (type == "thekingoflove_coin_1999")
		{
			objEvent[0].SetActive(false);
			objEvent[1].SetActive(true);
			objEvent[2].SetActive(false);
		}
		else if (type == "thekingoflove_bikini_gem_99")
		{
			objEvent[0].SetActive(false);
			objEvent[1].SetActive(false);
			objEvent[2].SetActive(true);
		}
		item = type;
	}

	public override void OnBtnOK()
	{
		// Buys the id stored by the most recent Show call.
		BillingManager.Instance.Purchase(item);
		base.OnBtnOK();
	}
}
