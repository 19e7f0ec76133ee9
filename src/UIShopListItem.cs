/*
 * The Index is read as an eItem and picks both the row's texts and what Buy does. Love points,
 * tickets, the obsession skill and the cooldown reset are paid from AppData.Coin. Diamond, bikini
 * and coin packs go through BillingManager with a product id built from ShopPanel.Value. Prices,
 * values, sale figures and product entries all come from ShopPanel arrays indexed by the same
 * Index, and the reset row reprices itself on every timer tick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class UIShopListItem : UIListItem {
    public const long INTERVAL_FREE_COIN = 900L;
    /// <summary>
    /// The values are shop row indexes. Unlisted ones, such as 1, 2 and 9 to 12, match no member
    /// and fall to the default branch, the coin packs.
    /// </summary>
    public enum eItem {
        FreeCoin = 0,
        Diamond199 = 3,
        LovePoint,
        Ticket,
        Obsession,
        SkillReset,
        BikiniAll,
        Diamond999 = 13
    }
    public Image imgBackground;
    public Image imgIcon;
    public Text txtName;
    public Text txtDesc;
    public Text txtPrice;
    public Button btnBuy;
    private float price;
    private int level;
    private float damage;

    public override void UpdateData(int index) {
        base.UpdateData(index);
        imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("list_background_{0}", index % 2));
        Refresh();
        // Each UpdateData call for this row adds OnTimer to the TimeManager tick handlers.
        if (index == (int)eItem.SkillReset) {
            TimeManager.Instance.AddTimerHandler(OnTimer);
        }
    }

    public void Refresh() {
        switch ((eItem)Index) {
            case eItem.FreeCoin:
                break;
            // The description shows, with a metric prefix, the love points that a purchase adds.
            case eItem.LovePoint:
                txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_lovepoint_desc"), Utils.ToMetricPrefixString(DataManager.Girl.Bonus));
                break;
            case eItem.Ticket:
                txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_ticket_desc"), ShopPanel.Value[Index]);
                break;
            case eItem.Obsession:
                // The buy button is hidden while the obsession skill is active.
                btnBuy.gameObject.SetActive(!SkillManager.Instance.IsActivated((int)SkillManager.Skill.ItemObsession));
                break;
            case eItem.SkillReset:
                txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_skill"), ShopPanel.Value[Index]);
                txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_skill_desc"), Utils.ToMetricPrefixString(DataManager.Girl.Bonus));
                // Draws the current reset price right away instead of waiting for the next tick.
                OnTimer(TimeManager.CurrentTime);
                break;
            case eItem.BikiniAll:
                // Once every bikini is owned, the button is hidden and the price is blank.
                btnBuy.gameObject.SetActive(!AppData.CheckBikiniAll());
                txtPrice.text = AppData.CheckBikiniAll() ? string.Empty : BillingManager.Instance.Price(ShopPanel.Item[Index]);
                break;
            case eItem.Diamond199:
            case eItem.Diamond999:
                txtPrice.text = BillingManager.Instance.Price(ShopPanel.Item[Index]);
                txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_diamond"), ShopPanel.Value[Index]);
                break;
            // Coin packs take their name from the coin amount and their description from the sale
            // figure.
            default:
                txtPrice.text = BillingManager.Instance.Price(ShopPanel.Item[Index]);
                txtName.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_coin"), ShopPanel.Value[Index]);
                txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get("shop_coin_desc"), ShopPanel.Sale[Index]);
                break;
        }
    }

    public void Buy() {
        switch ((eItem)Index) {
            case eItem.FreeCoin:
                FreeChargerPopup.Instance.Show();
                break;
            case eItem.LovePoint:
                // Each coin purchase checks the balance before taking the price and shows
                // not_enough_coin when it falls short.
                if (AppData.Coin >= ShopPanel.Price[Index]) {
                    AppData.Coin -= ShopPanel.Price[Index];
                    // Adds the same bonus the description shows.
                    AppData.DatePoint += DataManager.Girl.Bonus;
                    UIMessage.Instance.ShowLocalizedText("bought");
                    IgaworksManager.Retention("Store", "Buy");
                    IgaworksManager.FirstTimeExperience("Store", "Buy");
                    SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Store", "Buy", "LovePoint", AppData.Coin);
                    Tapjoy.TrackEvent("Store", "Buy", "LovePoint", string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Coin", AppData.Coin);
                } else {
                    UIMessage.Instance.ShowLocalizedText("not_enough_coin");
                }
                break;
            case eItem.Ticket:
                if (AppData.Coin >= ShopPanel.Price[Index]) {
                    AppData.Coin -= ShopPanel.Price[Index];
                    AppData.Ticket += ShopPanel.Value[Index];
                    UIMessage.Instance.ShowLocalizedText("bought");
                    IgaworksManager.Retention("Store", "Buy");
                    IgaworksManager.FirstTimeExperience("Store", "Buy");
                    SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Store", "Buy", "Ticket", AppData.Coin);
                    Tapjoy.TrackEvent("Store", "Buy", "Ticket", string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Coin", AppData.Coin);
                } else {
                    UIMessage.Instance.ShowLocalizedText("not_enough_coin");
                }
                break;
            case eItem.Obsession:
                // Buying while the skill is already active does nothing and shows no message.
                if (!SkillManager.Instance.IsActivated((int)SkillManager.Skill.ItemObsession)) {
                    if (AppData.Coin >= ShopPanel.Price[Index]) {
                        AppData.Coin -= ShopPanel.Price[Index];
                        SkillManager.Instance.SkillStart((int)SkillManager.Skill.ItemObsession);
                        UIMessage.Instance.ShowLocalizedText("bought");
                        // Refresh hides the buy button now that the skill is running.
                        Refresh();
                        IgaworksManager.Retention("Store", "Buy");
                        IgaworksManager.FirstTimeExperience("Store", "Buy");
                        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Store", "Buy", "Obesession", AppData.Coin);
                        Tapjoy.TrackEvent("Store", "Buy", "Obesession", string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Coin", AppData.Coin);
                    } else {
                        UIMessage.Instance.ShowLocalizedText("not_enough_coin");
                    }
                }
                break;
            case eItem.SkillReset:
                if (AppData.Coin >= ShopPanel.Price[Index]) {
                    AppData.Coin -= ShopPanel.Price[Index];
                    // Resets the cooldown on every skill button.
                    foreach (UISkillButton btn in SkillManager.btnSkill) {
                        btn.ResetCooltime();
                    }
                    UIMessage.Instance.ShowLocalizedText("bought");
                    IgaworksManager.Retention("Store", "Buy");
                    IgaworksManager.FirstTimeExperience("Store", "Buy");
                    SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Store", "Buy", "SkillReset", AppData.Coin);
                    Tapjoy.TrackEvent("Store", "Buy", "SkillReset", string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Coin", AppData.Coin);
                } else {
                    UIMessage.Instance.ShowLocalizedText("not_enough_coin");
                }
                break;
            case eItem.BikiniAll:
                // Real-money items only start a purchase here; this method grants nothing itself.
                BillingManager.Instance.Purchase("thekingoflove_bikini");
                break;
            case eItem.Diamond199:
            case eItem.Diamond999:
                // The product id ends in gem_ followed by ShopPanel.Value for this row.
                BillingManager.Instance.Purchase(string.Format("thekingoflove_gem_{0}", ShopPanel.Value[Index]));
                break;
            default:
                BillingManager.Instance.Purchase(string.Format("thekingoflove_coin_{0}", ShopPanel.Value[Index]));
                break;
        }
    }
    
    /// <summary>
    /// Prices the reset from the summed fill of the first five skill cooldown gauges: 20 per
    /// missing unit, at least 1. A sum of 3.5 gives (5 - 3.5) * 20 = 30.
    /// </summary>
    private void OnTimer(long time) {
        float value = 0f;
        for (int i = 0; i < 5; i++) {
            value += SkillManager.btnSkill[i].gaugeCooltime.value;
        }
        // The price is written into the shared ShopPanel.Price array, which Buy then charges.
        ShopPanel.Price[Index] = Mathf.Max(1, (int)((5f - value) * 20f));
        // At a sum of 5 the stored price becomes 1, but the button is disabled and shows 0.
        if (value < 5f) {
            btnBuy.interactable = true;
            txtPrice.text = ShopPanel.Price[Index].ToString();
        } else {
            btnBuy.interactable = false;
            txtPrice.text = "0";
        }
    }
}
