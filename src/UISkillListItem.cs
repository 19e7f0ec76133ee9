/*
 * Shows one row of the skill upgrade list, where Index selects the slot in AppData.SkillLevel and
 * row 6 is a rebirth entry. Refresh makes each row available only once row 0 reaches this row's
 * SKILL_LEVEL_LIMIT, and other than row 0 only once the previous row is unlocked. It also prices
 * single, x10 and x100 upgrades. Upgrade spends DatePoint, raises the level and refreshes this and
 * dependent rows. On row 0, holding the upgrade button past half a second reveals the x10 and x100
 * buttons, which hide two seconds after release or after a multi-upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillListItem : UIListItem
{
    private const int SKILL_REBIRTH = 6;

    public Image imgBackground;
    public Image imgIcon;

    public Text txtName;
    public Text txtLevel;
    public Text txtDesc;
    public Text[] txtPrice;
    public Text txtUpgrade;
    public Text txtEffect;

    public Button[] btnUpgrade;

    public ParticleEmitter[] particles;

    public GameObject imgNew;
    public GameObject imgLight;

    private double price10;
    private double price100;
    private bool isDown;
    private float downTime;
    private float closeTime;

    /// <summary>
    /// Row i's level; the skill button with index i-1 reads the same slot.
    /// </summary>
    private int Level
    {
        get { return AppData.SkillLevel[Index]; }
        set { AppData.SkillLevel[Index] = value; }
    }

    private double Price
    {
        get { return DataManager.Skill.Price(Index); }
    }

    /// <summary>
    /// Drives the hold menu: while pressed, downTime grows, and past 0.5 s the x10 and x100 buttons
    /// appear unless their price is infinite.
    /// </summary>
    protected void Update()
    {
        if (isDown)
        {
            downTime += Time.deltaTime;

            if (downTime > 0.5f)
            {
                btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(price10));
                btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(price100));
            }
        }
        else if (closeTime > 0)
        {
            // After release, closeTime counts down and the buttons hide when it runs out.
            closeTime -= Time.deltaTime;

            if (closeTime <= 0)
            {
                btnUpgrade[1].gameObject.SetActive(false);
                btnUpgrade[2].gameObject.SetActive(false);
            }
        }
    }

    public override void UpdateData(int index)
    {
        base.UpdateData(index);

		// Backgrounds alternate by row parity.
		imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("list_background_{0}", index % 2));
        imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", index == SKILL_REBIRTH ? "skill_icon_0" : string.Format("skill_icon_{0}", index));
        imgLight.SetActive(index == SKILL_REBIRTH);

        UpdateName();
        Refresh();
        // Passes the current points so the badge and button state match them.
        CheckNew(AppData.DatePoint);
    }

    public void UpdateName()
    {
        var name = GoogleDocsLocalization.Instance.Get(SkillManager.SKILL_NAME[Index]);
        // In Korean, after a rebirth, row 0 gets the chosen man name in front.
        txtName.text = Index == 0 && GoogleDocsLocalization.Instance.IsKorean && AppData.Rebirth > 0 ? string.Format("{0}, {1}", GoogleDocsLocalization.Instance.Get(string.Format("man_name_{0:00}", AppData.ManName)), name) : name;
    }

    public override void Refresh()
    {
        ((RectTransform)txtDesc.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Index == SKILL_REBIRTH ? 63f : 33f);
        // Shows damage at the current level, or at level 1 while the row is still locked.
        txtDesc.text = Index == SKILL_REBIRTH ? GoogleDocsLocalization.Instance.Get("skill_rebirth_desc") : string.Format(GoogleDocsLocalization.Instance.Get(string.Format("{0}_desc", SkillManager.SKILL_NAME[Index])), DataManager.Skill.GetDamage(Index, AppData.SkillLevel[Index] + (Level > 0 ? 0 : 1)).ToMetricPrefixString());
        
        if (AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index])
        {
            // A zero price shows nothing.
            txtPrice[0].text = Price == 0 ? string.Empty : string.Format("{0} LP", Price.ToMetricPrefixString());

            double price = 0;
            int level = Level;
            // Sums the next ten level prices; at level 5 this adds levels 5 through 14.
            for (int i = 0; i < 10; i++)
                price += DataManager.Skill.GetPrice(Index, level + i);
            price10 = price;
            txtPrice[1].text = string.Format("{0}", price.ToMetricPrefixString());
            btnUpgrade[1].interactable = price <= AppData.DatePoint;

            // Continues the same running sum, so price100 covers the next hundred levels including
            // the first ten.
            for (int i = 10; i < 100; i++)
                price += DataManager.Skill.GetPrice(Index, level + i);
            price100 = price;
            txtPrice[2].text = string.Format("{0}", price.ToMetricPrefixString());
            btnUpgrade[2].interactable = price <= AppData.DatePoint;

            if (Level > 0)
            {
                txtUpgrade.text = GoogleDocsLocalization.Instance.Get("levelup");
                // Damage gained by the next level over the current damage.
                txtEffect.text = string.Format("+{0}", (DataManager.Skill.GetDamage(Index, Level + 1) - DataManager.Skill.Damage(Index)).ToMetricPrefixString());
                txtLevel.text = Index == 0 && AppData.Rebirth > 0 ? string.Format(GoogleDocsLocalization.Instance.Get("skill_level_rebirth"), Level, AppData.Rebirth) : string.Format("Lv.{0}", Level);

                if (Index > 0)
                    GamePanel.Instance.btnSkill[Index - 1].SetActive(true);
            }
            else
            {
                txtLevel.text = string.Empty;
                txtUpgrade.text = Index == SKILL_REBIRTH ? GoogleDocsLocalization.Instance.Get("rebirth") : GoogleDocsLocalization.Instance.Get("unlock");
                txtEffect.text = string.Empty;
            }

            // Rebirth is always clickable; other rows need the previous row unlocked (row 0
            // excepted) and enough points.
            btnUpgrade[0].interactable = Index == SKILL_REBIRTH || ((Index == 0 || AppData.SkillLevel[Index - 1] > 0) && AppData.DatePoint >= Price);
        }
        else
        {
            txtLevel.text = string.Empty;
            txtPrice[0].text = string.Empty;
            txtPrice[1].text = string.Empty;
            txtPrice[2].text = string.Empty;
            // Locked rows show only the row 0 level they wait for.
            txtUpgrade.text = string.Format(GoogleDocsLocalization.Instance.Get("skill_level_limit"), SkillManager.SKILL_LEVEL_LIMIT[Index]);
            txtEffect.text = string.Empty;
            btnUpgrade[0].interactable = false;
        }
    }

    public void Upgrade()
    {
        // The rebirth row only opens the popup.
        if (Index == SKILL_REBIRTH)
        {
            RebirthPopup.Instance.Show();
            return;
        }

        // A press held past 0.5 s opened the multi-upgrade buttons, so its release does not also
        // buy one level.
        if (downTime > 0.5f || Price > AppData.DatePoint)
            return;

        SoundManager.Instance.Play("upgrade");
        StartCoroutine(AnimUpgrade());

        GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(false);
        imgNew.SetActive(false);

        // The price is read before Level changes.
        var price = Price;
        Level++;
        AppData.DatePoint -= price;
        UpdateData(Index);

        // A first unlock refreshes the next row, whose gate depends on this one.
        if (Level == 1)
            SkillPanel.Instance.UpdateCell(Index + 1);

        if (SkillPanel.Instance.hand.gameObject.activeInHierarchy)
            SkillPanel.Instance.EndTutorial();

        GamePanel.Instance.UpdateInfo();

        if (Index == 0)
        {
            // Rows whose limit equals row 0's new level have just become available.
            for (var i = 1; i < SkillManager.SKILL_LEVEL_LIMIT.Length; i++)
                if (Level == SkillManager.SKILL_LEVEL_LIMIT[i])
                    SkillPanel.Instance.UpdateCell(i);
        }
        else if (Index == 1 && Level == 1)
            GamePanel.Instance.hands[4].SetActive(true);
    }

    public void Upgrade(int level)
    {
        // Restarts the two-second hide timer for the x10 and x100 buttons.
        closeTime = 2f;

        // 10 picks price10; any other count picks price100.
        var price = level == 10 ? price10 : price100;
        if (price > AppData.DatePoint)
            return;

        SoundManager.Instance.Play("upgrade");
        StartCoroutine(AnimUpgrade());

        GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(false);
        imgNew.SetActive(false);

        Level += level;
        AppData.DatePoint -= price;
        UpdateData(Index);

        GamePanel.Instance.UpdateInfo();

        if (Index == 0)
        {
            // Uses >= because a jump of many levels can pass several limits at once.
            for (var i = 1; i < SkillManager.SKILL_LEVEL_LIMIT.Length; i++)
                if (Level >= SkillManager.SKILL_LEVEL_LIMIT[i])
                    SkillPanel.Instance.UpdateCell(i);
        }
    }

    private System.Collections.IEnumerator AnimUpgrade()
    {
        // Bursts two particles per emitter, then keeps emitting for 0.2 s.
        foreach (var emitter in particles)
        {
            emitter.Emit(2);
            emitter.emit = true;
        }

        yield return new WaitForSeconds(0.2f);

        foreach (var emitter in particles)
            emitter.emit = false;
    }

    /// <summary>
    /// point is cast directly, so it must be a boxed double. Sets the upgrade button by the same
    /// rule as Refresh. A row other than row 0 gets the new badges when it is past its limit, the
    /// previous row is unlocked and the points cover the price. Returns whether the badges were
    /// set.
    /// </summary>
    public bool CheckNew(object point)
    {
        if (AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index])
            btnUpgrade[0].interactable = Index == SKILL_REBIRTH || ((Index == 0 || AppData.SkillLevel[Index - 1] > 0) && (double)point >= Price);
        else
            btnUpgrade[0].interactable = false;

        if (Index != 0 && AppData.SkillLevel[Index - 1] > 0 && AppData.SkillLevel[0] >= SkillManager.SKILL_LEVEL_LIMIT[Index] && (double)point >= Price)
        {
            imgNew.SetActive(true);
            GamePanel.Instance.btnMenu[0].GetComponent<UIMenuButton>().New(true);
            return true;
        }
        else
            imgNew.SetActive(false);

        return false;
    }

    public void OnPointDown()
    {
        // Only row 0 starts the hold menu, when its upgrade is clickable and its level is not
        // exactly 1.
        if (!btnUpgrade[0].interactable || Index != 0 || Level == 1)
            return;

        isDown = true;
        downTime = 0;
        
        btnUpgrade[1].interactable = !double.IsPositiveInfinity(price10) && price10 <= AppData.DatePoint;
        btnUpgrade[2].interactable = !double.IsPositiveInfinity(price100) && price100 <= AppData.DatePoint;
    }

    public void OnPointUp()
    {
        isDown = false;
        // Release starts the two-second countdown in Update.
        closeTime = 2f;
    }
}
