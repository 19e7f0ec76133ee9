/*
 * Holds the store catalog as parallel static arrays and grants purchases. Item, Value, Price and
 * Sale each have 14 entries, and entry i of each describes the same slot. In Start, a handler on
 * BillingManager.onPurchased turns the purchased product id into AppData changes and shows a
 * "bought" message. The shop items in tmItem are set up once from their index and refreshed on
 * every Show.
 */
using UnityEngine;

public class ShopPanel : BasePanel
{
    public const string ITEM_EVENT_2640 = "thekingoflove_coin_2640";
    public const string ITEM_EVENT_1999_GEM_199 = "thekingoflove_coin_1999";
    public const string ITEM_EVENT_BIKINI_GEM_99 = "thekingoflove_bikini_gem_99";
    public const string ITEM_EVENT_999_GEM_99 = "thekingoflove_coin_999";
    public const string ITEM_BIKINI_ALL = "thekingoflove_bikini";

    public static string[] Item = new string[] {
        string.Empty, 
        "thekingoflove_coin_1320", "thekingoflove_coin_15600", "thekingoflove_gem_199", // Coin Gem
        string.Empty, string.Empty, string.Empty, string.Empty, // ---
        ITEM_BIKINI_ALL,
        "thekingoflove_coin_200", "thekingoflove_coin_550", "thekingoflove_coin_3450",
        "thekingoflove_coin_7200", "thekingoflove_gem_999"
    };
    public static int[] Value = new int[] {
        0,
        1320, 15600, 199,  // Coin Gem
        0, 10, 120, 0, // ---
        0,
        200, 550, 3450,
        7200, 999
    };
    public static int[] Price = new int[] {
        0,
        9900, 99000, 19900,  // Coin Gem
        100, 100, 50, 0, // ---
        19900,
        1900, 4900, 24900,
        49900, 99000
    };
    public static int[] Sale = new int[] {
        0,
        33, 56, 0,  // Coin Gem
        0, 0, 0, 0, // ---
        33,
        0, 10, 38,
        44, 0
    };

    public static ShopPanel Instance { get; private set; }

    // Internal
    public Transform tmItem;
    
    private UIShopListItem[] items;

    protected override void Awake()
    {
        base.Awake();

        ShopPanel.Instance = this;
        items = tmItem.GetComponentsInChildren<UIShopListItem>();
    }

    protected override void Start()
    {
        base.Start();

        // Exact ITEM_BIKINI_ALL goes to its own case. Other ids are sorted by substring. "bikini"
        // ids turn their trailing number into a girl index and set its clear state to 2. "gem" ids
        // add the trailing number as gems. Everything else is treated as coins.
        BillingManager.Instance.onPurchased += (item) =>
        {
            switch (item)
            {
                default:
                    // ITEM_EVENT_BIKINI_GEM_99 is excluded from both of the first two branches, so
                    // it reaches the coin branch. There, TryParse fails and only Premium is set.
                    if (item.Contains("bikini") && item != ITEM_EVENT_BIKINI_GEM_99)
                    {
                        AppData.SetGirlClear(int.Parse(item.Replace(ITEM_BIKINI_ALL, string.Empty)), 2);
                    }
                    else if (item.Contains("gem") && item != ITEM_EVENT_BIKINI_GEM_99)
                    {
                        // For example, "..._gem_199" leaves "199" after the prefix is removed, so
                        // 199 gems are added.
                        int value = int.Parse(item.Replace("thekingoflove_gem_", string.Empty));
                        AppData.Gem += value;
                        AppData.Premium = true;
                    }
                    else
                    {
                        if (item == ITEM_EVENT_2640)
                            AppData.EventTime = 0;
                        else if (item == ITEM_EVENT_1999_GEM_199)
                        {
                            AppData.EventTime = 0;
                            AppData.Gem += 199;
                        }
                        else if (item == ITEM_EVENT_999_GEM_99)
                            AppData.Gem += 99;

                        int coin = 0;
                        // For example, ITEM_EVENT_999_GEM_99 becomes "999" here, so it grants 999
                        // coins on top of the 99 gems above.
                        if (int.TryParse(item.Replace("thekingoflove_coin_", string.Empty), out coin))
                            AppData.Coin += coin;
                        AppData.Premium = true;
                    }
                    break;

                case ITEM_BIKINI_ALL:
                    AppData.SetBikiniAll();
                    // In Item, index 8 is ITEM_BIKINI_ALL.
                    items[8].Refresh();
                    AppData.Premium = true;
                    AppData.EventBikiniTime = 0;
                    break;
            }
            UIMessage.Instance.ShowLocalizedText("bought", UIMessage.SHOW_TIME);
        };
        UpdateData();
    }

    public override void Show()
    {
        // Calling Show while the panel is open closes it, so the same button toggles the shop.
        if (Visible)
        {
            Hide();
            return;
        }

        base.Show();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Refresh();
        }

        GamePanel.Instance.hands[(int)GamePanel.eHand.Shop].SetActive(false);
    }

    public void UpdateData()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].UpdateData(i);
        }
    }
}
