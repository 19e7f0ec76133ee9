using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift list, one row per "Item" sheet row (A name key, B price): gifts are bought with love points,
/// each row opening after the one before was bought.
/// </summary>
public class GiftPanel : BasePanel
{
	public static GiftPanel Instance { get; private set; }

	// Internal, one entry per row
	public Image[] imgItem;
	public Text[] txtName;
	public Text[] txtLevel;
	public Text[] txtPrice;
	public Button[] btnBuy;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateData();
	}

	public override void Show()
	{
		base.Show();
		Refresh();
	}

	/// <summary>
	/// Reads the gifts from the sheet into AppData.ItemCount and ItemImage, which TripPanel also uses.
	/// </summary>
	public void UpdateData()
	{
		Dictionary<string, string> items = GoogleDocAPI.GetDictionary<string, string>("Item", new GDCellDictionaryRange(new GDCellRange("A2"), 1, 0));
		AppData.ItemCount = items.Count;
		AppData.ItemImage = new Sprite[items.Count];
		for (int i = 0; i < AppData.ItemCount; i++)
		{
			string key = GoogleDocAPI.GetValue<string>("Item", i + 2, 1);
			AppData.ItemImage[i] = ResourceCache.Load<Sprite>("Atlas/AtlasUI", key);
			imgItem[i].overrideSprite = AppData.ItemImage[i];
			txtName[i].text = GoogleDocsLocalization.Instance.Get(key);
		}
		Refresh();
	}

	public void Refresh()
	{
		for (int i = 0; i < AppData.ItemCount; i++)
		{
			double price = DataManager.Item.Price(i);
			txtLevel[i].text = string.Format("Lv.{0}", AppData.ItemLevel[i]);
			txtPrice[i].text = string.Format("{0} LP", price.ToMetricPrefixString());
			btnBuy[i].interactable = (i == 0 || AppData.ItemLevel[i - 1] > 0) && AppData.DatePoint >= price;
		}
	}

	public void OnBtnBuy(int index)
	{
		double price = DataManager.Item.Price(index);
		if (!btnBuy[index].interactable || AppData.DatePoint < price)
			return;

		SoundManager.Instance.Play("upgrade");
		AppData.DatePoint -= price;
		AppData.ItemLevel[index]++;
		AppData.GiftLevelUp++;
		Refresh();
		GamePanel.Instance.UpdateInfo();
	}
}
