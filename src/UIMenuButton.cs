/*
 * The inspector index picks which panel GamePanel opens. The gift and proposal entries are gated
 * and show a localized message instead while locked; an index outside 0 to 4 does nothing.
 */
using UnityEngine;

public class UIMenuButton : MonoBehaviour {
    public GameObject imgNew;
    public int index;
    
    public void New(bool active = true) {
        imgNew.SetActive(active);
    }

    public void OnClick() {
        switch (index) {
            case 0:
                GamePanel.Instance.Show(SkillPanel.Instance);
                break;
            case 1:
                // Gift opens once the first item has a level, or once the date points cover that
                // item's first price.
                if (AppData.ItemLevel[0] == 0 && AppData.DatePoint < DataManager.Item.Price(0)) {
                    UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("gift_level_not_reach"), UIMessage.SHOW_TIME);
                } else {
                    GamePanel.Instance.Show(GiftPanel.Instance);
                }
                break;
            case 2:
                // Proposal needs Level + 1 to be at least 5, so Level 4 or higher; entering it
                // clears the new badge.
                if (AppData.Level + 1 >= 5) {
                    imgNew.SetActive(false);
                    GamePanel.Instance.Show(ProposalPanel.Instance);
                } else {
                    UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("romance_level_not_reach"), 5), UIMessage.SHOW_TIME);
                }
                break;
            case 3:
                GamePanel.Instance.Show(ShopPanel.Instance);
                break;
            case 4:
                GamePanel.Instance.Show(RealPanel.Instance);
                break;
        }
    }
}
