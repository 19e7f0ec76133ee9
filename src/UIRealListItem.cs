/*
 * One row per occupied real-girl slot. The slot maps through AppData.RealSlot to a girl whose data
 * gives the name, icon, effects and price. Refresh redraws the row from her saved level and the
 * gem balance; upgrades spend gems and then redraw the other panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRealListItem : UIListItem {
    public Text txtName;
    public Text txtEffectX;
    public Text txtEffectY;
    public Text txtLevel;
    public Text txtPrice;
    public Button btnUpgrade;
    public Image imgIcon;
    public ParticleEmitter[] particles;
    private int realIndex;
    private int price;
    private RealGirlData data;

    public override void UpdateData(int index) {
        base.UpdateData(index);
        realIndex = AppData.RealSlot[Index];
        data = GirlManager.Instance.GetRealGirl(realIndex);
        // Records on the girl data which slot row shows her.
        data.SlotIndex = index;

        txtName.text = data.Name;
        imgIcon.overrideSprite = data.Icon;
        imgIcon.SetNativeSize();
        Refresh();
    }

    public override void Refresh() {
        txtEffectX.text = data.EffectXDesc;
        txtEffectY.text = data.EffectYDesc;
        txtLevel.text = string.Format("Lv.{0}", AppData.RealLevel[realIndex]);
        price = data.Price;
        // A price of 0 is shown as MAX.
        txtPrice.text = price == 0 ? "MAX" : price.ToString("N0");
        // A girl at level 0 hides her row.
        if (AppData.RealLevel[realIndex] == 0) {
            gameObject.SetActive(false);
        }
        // A MaxLevel of 0 means no cap, so the upgrade button stays visible.
        btnUpgrade.gameObject.SetActive(data.MaxLevel == 0 || AppData.RealLevel[realIndex] < data.MaxLevel);
        btnUpgrade.interactable = price <= AppData.Gem;
    }

    public void OnBtnUpgrade() {
        AppData.Gem -= price;
        AppData.RealLevel[realIndex]++;
        Refresh();
        // After the level rises, the info bar and the skill and gift panels are redrawn as well.
        GamePanel.Instance.UpdateInfo();
        SkillPanel.Instance.Refresh();
        GiftPanel.Instance.Refresh();
    }

    public bool CheckNew() {
        bool result = price <= AppData.Gem;
        btnUpgrade.interactable = result;
        return result;
    }

    public void OnBtnSalvage() {
        RealGirlPopup.Instance.Show(data);
    }
}
