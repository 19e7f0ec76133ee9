/*
 * Sells entries from a fixed price ladder for gems and lists the ones owned. Owned slots live in
 * AppData.RealSlot, counted by AppData.RealCount. The overridden Create looks up the next entry on
 * sale and refreshes the buy button, the price and the owned-count label. It also refreshes
 * GamePanel, SkillPanel and GiftPanel, which depend on what is owned. OnBtnBuy takes the gems and
 * records the purchase. It then opens RealGirlPanel for the new entry, rebuilds the list and
 * queues a cloud save.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealPanel : ListPanel<UIRealListItem>
{
    /// <summary>
    /// Gem cost of each purchase, indexed by how many are already owned. Its length (20) is also
    /// the total shown in the count label.
    /// </summary>
    public static int[] PRICE = new int[] {
        1, 3, 7, 13, 22, 36, 57, 88, 134, 201, 298, 439, 643, 934, 1352, 1947, 2793, 3992, 5689, 8085
    };

    public static RealPanel Instance { get; private set; }

    // Internal
    public Text txtGem;
    public Text txtPrice;
    public GameObject btnBuy;
    public GameObject txtDesc;
    public GameObject hand;
    public Text txtCount;

    /// <summary>
    /// Index of the next entry to buy, taken from AppData.NextRealGirl. A value of -1 hides the buy
    /// button.
    /// </summary>
    private int next = -1;

    public override int NumberOfCells()
    {
        return AppData.RealCount;
    }

    /// <summary>
    /// With RealCount 3, the cost is PRICE[3] = 13. From 20 owned upward the cost is a flat 12782.
    /// </summary>
    public static int Price { get { return AppData.RealCount < 20 ? PRICE[AppData.RealCount] : 12782; } }

    protected override void Awake()
    {
        base.Awake();

        RealPanel.Instance = this;
        UserDataManager.AddValueChangedHandler("key_gem", (value) => { txtGem.text = AppData.Gem.ToString("N0"); });
        txtGem.text = AppData.Gem.ToString("N0");
    }

    protected override void Start()
    {
        base.Start();

        // At most 20 cells are built here, matching the PRICE length.
        if (AppData.RealCount > 0)
            Create(Mathf.Min(20, AppData.RealCount));
        else
            ClearAllCells();
    }

    public override void Show()
    {
        base.Show();
        Create();

        GamePanel.Instance.hands[(int)GamePanel.eHand.Real].SetActive(false);

        // The GemInfo hand shows once, after either the RomanceClear or the LipService tutorial
        // flag is set.
        if (AppData.GetTutorial((int)AppData.eTutorial.RomanceClear) || AppData.GetTutorial((int)AppData.eTutorial.LipService))
        {
            if (!AppData.GetTutorial((int)AppData.eTutorial.GemInfo))
            {
                hand.SetActive(true);
                AppData.SetTutorial((int)AppData.eTutorial.GemInfo, true);
            }
        }
    }

    public override void Create()
    {
        base.Create();
        next = AppData.NextRealGirl;
        btnBuy.SetActive(!(next == -1));
        txtPrice.text = Price.ToString("N0");
        // The description text shows only while nothing has been bought.
        txtDesc.SetActive(AppData.RealCount == 0);
        CheckNew();

        GamePanel.Instance.UpdateInfo();
        SkillPanel.Instance.Refresh();
        GiftPanel.Instance.Refresh();
    }

    public bool CheckNew()
    {
        bool ret = false;
        foreach (UIRealListItem cell in cells)
        {
            if (cell.CheckNew())
                ret = true;
        }

        // For example, with 3 owned the label reads "(3/20)".
        txtCount.text = string.Format("({0}/{1})", AppData.RealCount, PRICE.Length);

        return ret;
    }

    public void OnBtnBuy()
    {
        if (AppData.Gem < Price)
        {
            UIMessage.Instance.ShowLocalizedText("not_enough_gem", UIMessage.SHOW_TIME);
            return;
        }

        // Price is read before RealCount goes up. With 3 owned, the charge is 13, slot 3 gets
        // next, and the count becomes 4, so the next price is 22. Swapping these steps would
        // charge the next tier.
        AppData.Gem -= Price;
        hand.SetActive(false);

        // Real girl init
        AppData.RealSlot[AppData.RealCount++] = next;
        AppData.RealLevel[next] = 1;
        AppData.RealAlbum[next] = 1;

        GirlManager.Instance.NewRealGirl(GirlManager.Instance.GetRealGirl(next).ImageIndex);
        RealGirlPanel.Instance.Show(next);
        Create(AppData.RealCount);
        IgaworksManager.Retention("Real", "Buy");
        IgaworksManager.FirstTimeExperience("Real", "Buy");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Real", "Buy", AppData.Level.ToString());

        TapjoyUnity.Tapjoy.TrackEvent("Real", "Buy", next.ToString(), string.Empty,
            "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Diamond", AppData.Gem);

        // The save is requested with a 0.75 argument after all the purchase state has been
        // written.
        CloudSaveManager.Instance.Save(0.75f);
    }
}
