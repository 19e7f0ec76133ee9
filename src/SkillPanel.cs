/*
 * Lists skill upgrade cells, with the count read from the shared sheet in Start. Show runs a
 * first-run tutorial the first time the main hint hand is up. Then the hand points at the first
 * cell's upgrade button and every other cell is hidden. EndTutorial undoes this. Show records the
 * level of skill 0 so Hide can tell whether it was upgraded while open.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : ListPanel<UISkillListItem>
{
    public static SkillPanel Instance { get; private set; }

    // Internal
    public Transform hand;

    private int skillCount;
    private int skillLevel;

    public override int NumberOfCells()
    {
        return skillCount;
    }

    protected override void Awake()
    {
        base.Awake();

        SkillPanel.Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        UpdateData();
    }

    public override void Show()
    {
        // The tutorial path runs only while the main hint hand is active, and it turns that hand
        // off. The cells are hidden only when Rebirth is 0.
        if (GamePanel.Instance.hands[(int)GamePanel.eHand.Main].activeInHierarchy)
        {
            GamePanel.Instance.hands[(int)GamePanel.eHand.Main].SetActive(false);
            // Tutorial
            if (AppData.Rebirth == 0)
            {
                hand.gameObject.SetActive(true);
                // Reparenting puts the hand under the first cell's first upgrade button, offset by
                // the given position.
                hand.parent = cells[0].btnUpgrade[0].transform;
                hand.GetComponent<UITutorialHand>().Position = new Vector3(-130f, -60f, 0);

                // Disable other skill
                for (int i = 1; i < skillCount; i++)
                    cells[i].gameObject.SetActive(false);
            }
        }

        base.Show();
        CheckNew();

        // Snapshot taken when the panel opens. Hide compares against it.
        skillLevel = AppData.SkillLevel[0];
        AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Time);
    }

    public override void Hide()
    {
        base.Hide();

        // The hint shows only if skill 0's level changed while the panel was open. It shows once,
        // because it sets the SkillSkillName flag.
        if (skillLevel != AppData.SkillLevel[0] && !AppData.GetTutorial((int)AppData.eTutorial.SkillSkillName))
        {
            UIMessage.Instance.ShowLocalizedText("tutorial_skill_hide", UIMessage.SHOW_TIME);
            UINotice.Instance.ShowLocalizedText("tutorial_skill_hide");
            AppData.SetTutorial((int)AppData.eTutorial.SkillSkillName, true);
        }
    }

    public void UpdateData()
    {
        skillCount = GoogleDocAPI.GetValue<int>("Common", 2, 3, 0);
        Create(skillCount);
    }

    public void UpdateName()
    {
        cells[0].UpdateName();
    }

    /// <summary>
    /// Shows again the cells hidden by Show's tutorial branch. It writes the TutorialEnd value to
    /// key_tutorial and hands off to GamePanel.
    /// </summary>
    public void EndTutorial()
    {
        SkillPanel.Instance.hand.gameObject.SetActive(false);
        for (int i = 1; i < skillCount; i++)
            cells[i].gameObject.SetActive(true);
        UserDataManager.SetInt("key_tutorial", (int)AppData.eTutorial.TutorialEnd);
        GamePanel.Instance.EndTutorial();
    }

    public void Refresh()
    {
        foreach (UISkillListItem cell in cells)
        {
            cell.Refresh();
        }
    }

    public bool CheckNew()
    {
        bool ret = false;
        // DatePoint is read once so every cell checks against the same value. The loop runs every
        // cell even after a hit.
        double point = AppData.DatePoint;
        foreach (UISkillListItem cell in cells)
        {
            if (cell.CheckNew(point))
                ret = true;
        }

        return ret;
    }
}
