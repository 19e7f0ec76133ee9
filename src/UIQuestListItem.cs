/*
 * The Index selects a Quest sheet row (Index + 2) and a saved quest level, and each level has its
 * own target and coin reward columns. CheckNew compares a progress counter with the target, writes
 * the count label and enables the reward button. Reward pays coins, logs analytics events, raises
 * the level and redraws. The RICHKINGS quest opens a link on its first press and pays only on a
 * later press.
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class UIQuestListItem : UIListItem {
    /// <summary>
    /// These indexes mark quests with special handling: share, review, and one that opens a link
    /// before it can reward.
    /// </summary>
    public const int SHARE = 13;
    public const int REVIEW = 14;
    public const int RICHKINGS = 15;
    public Image imgBackground;
    public Text txtName;
    public Text txtCount;
    public Text txtReward;
    public Text txtUpgrade;
	public Button btnUpgrade;
	public GameObject imgNew;
    public Transform tmStars;
	private int reward;
	private float count;
    private Image[] stars;
    private object curValue;
    private string nameFormat;
    private int maxLevel;
    /// <summary>
    /// The saved level is also the number of gold stars and picks the sheet column pair.
    /// </summary>
    private int Level {
        get {
            return AppData.QuestLevel[Index];
        }
        set {
            AppData.QuestLevel[Index] = value;
        }
    }
	
	public override void UpdateData(int index) {
		base.UpdateData(index);
        // Star images are gathered from the children in order; five are treated as the full row.
        stars = tmStars.GetComponentsInChildren<Image>();
        imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("list_background_{0}", index % 2));
        nameFormat = GoogleDocsLocalization.Instance.Get(GoogleDocAPI.GetValue<string>("Quest", Index + 2, 2));
        maxLevel = GoogleDocAPI.GetValue<int>("Quest", Index + 2, 3);
        txtUpgrade.text = GoogleDocsLocalization.Instance.Get("get_reward");

        // Hides stars from position maxLevel up to 4, so maxLevel 3 hides the last two.
        for (int i = maxLevel; i < 5; i++) {
            stars[i].gameObject.SetActive(false);
        }
        Refresh();
    }

    private void Refresh() {
		// The reward is in column 6 + Level * 2 and the target in 5 + Level * 2, with the level
		// capped at 4 for the target. Level 2 reads reward column 10 and target column 9; at Level
		// 5 the target column stays 13.
		reward = GoogleDocAPI.GetValue<int>("Quest", Index + 2, 6 + Level * 2);
		count = GoogleDocAPI.GetValue<float>("Quest", Index + 2, 5 + (Level >= 5 ? 4 : Level) * 2);
		
        // Index 1 tracks a large point total, so its target is shown with a metric prefix.
        if (Index == 1) {
		    txtName.text = string.Format(nameFormat, Utils.ToMetricPrefixString(count));
        } else {
            txtName.text = string.Format(nameFormat, count);
        }
		txtReward.text = reward.ToString("N0");
        for (int i = 0; i < Level; i++) {
            stars[i].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "star_gold");
        }
	}
	
	public void Reward() {
        // The first press opens the link and counts it without paying. CheckNew then switches the
        // button label to the reward text.
        if (Index == RICHKINGS && AppData.RichKings == 0) {
            Application.OpenURL(AppData.RichKingsURI);
            AppData.RichKings++;
            CheckNew();
        } else {
            SoundManager.Instance.Play("upgrade");
            AppData.Coin += reward;
            IgaworksManager.Retention("Quest", "Reward");
            IgaworksManager.FirstTimeExperience("Quest", "Reward");
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Quest", "Reward", AppData.Level.ToString());
            Tapjoy.TrackEvent("Quest", "Reward", Index.ToString(), Level.ToString(), "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Coin", AppData.Coin);

            // After the level rises, the reward, target and stars are redrawn for the new level.
            Level++;
            Refresh();

            // Recomputes the panel-wide new badge now that this row's level has changed.
            GamePanel.Instance.imgQuestNew.SetActive(QuestPanel.Instance.CheckNew());
        }
    }

    public bool CheckNew() {
        // Maps each index to its progress counter. Unlisted indexes, such as 6 to 9, read skill
        // count Index - 5, so index 6 reads skill 1.
        switch (Index) {
            case 0:
                return CheckNew(AppData.DateCount);
            case 1:
                return CheckNew(AppData.TotalDatePoint);
            case 2:
                return CheckNew(AppData.Level + 1);
            case 3:
                return CheckNew(AppData.Level);
            case 4:
                return CheckNew(AppData.GiftLevelUp);
            case 5:
                return CheckNew(AppData.NoteCount);
            case 10:
                return CheckNew(AppData.TotalGem);
            case 11:
                return CheckNew(AppData.RealCount);
            case 12:
                return CheckNew(AppData.Rebirth);
            case SHARE:
                return CheckNew(AppData.Share);
            case REVIEW:
                return CheckNew(AppData.Review);
            case RICHKINGS:
                return CheckNew(AppData.RichKings);
            default :
                return CheckNew(AppData.GetSkillCount(Index - 5));
        }
    }

    /// <summary>
    /// The boxed value must be a double for index 1 and an int otherwise, because unboxing to any
    /// other type throws.
    /// </summary>
    public bool CheckNew(object value) {
        bool result = false;
        curValue = value;
        if (Index == 1) {
            double point = (double)value;
            if (Level >= maxLevel) {
                txtCount.text = Utils.ToMetricPrefixString(point);
            } else {
                txtCount.text = string.Format("{0}/{1}", Utils.ToMetricPrefixString(point), Utils.ToMetricPrefixString(count));
                result = point >= count;
            }
        } else {
            int current = (int)value;
            if (Level >= maxLevel) {
                txtCount.text = string.Format("{0:N0}", current);
            } else {
                txtCount.text = string.Format("{0:N0}/{1:N0}", current, (int)count);
                // Below its max level, the link quest is always claimable; its button reads go
                // until the link has been opened once.
                result = Index == RICHKINGS ? true : current >= (int)count;
            }
            if (Index == RICHKINGS) txtUpgrade.text = GoogleDocsLocalization.Instance.Get(AppData.RichKings > 0 ? "get_reward" : "go");
        }
        
        // Returns the button state that Check has just set.
        Check(result);
        return btnUpgrade.interactable;
    }

    private bool Check(bool result) {
        // At max level the button is hidden and the count label shows only the current value.
        if (Level >= maxLevel) btnUpgrade.gameObject.SetActive(false);
        btnUpgrade.interactable = result;
        imgNew.SetActive(result);
        return result;
    }
}
