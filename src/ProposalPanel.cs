/*
 * Drives the proposal list: a fixed set of 33 thumbnail cells where the toggled cell chooses which
 * entry the info area describes. Awake builds the cells, selects cell 0 and keeps the ticket label
 * in step with the stored ticket value. Show refreshes every cell and the info area for the
 * current selection. OnBtnGo checks the selected entry's clear state, spends a ticket when the
 * state needs one, then opens HighLowPanel. Hide and EndHide show one-time tutorial messages that
 * depend on flags in AppData.
 */
using UnityEngine;
using UnityEngine.UI;

using TapjoyUnity;

public class ProposalPanel : ListPanel<UIGirlThumbListItem>
{
    public static ProposalPanel Instance { get; private set; }

    // Internal
    public Text txtName;
    public GameObject panelInfo;
    public Text txtTicket;
    public GameObject hand;
    public Text txtBikini;
    public GameObject objTicket;

    /// <summary>
    /// Info rows found under panelInfo in Awake. Refresh passes each row its own position and the
    /// selected cell index.
    /// </summary>
    private UIInfoItem[] items;

    public override int NumberOfCells()
    {
        return 33;
    }

    protected override void Awake()
    {
        base.Awake();

        ProposalPanel.Instance = this;
        items = panelInfo.GetComponentsInChildren<UIInfoItem>();

        UpdateData();
        // The handler ignores the value it is passed and reads AppData.Ticket again, so the label
        // shows the stored value.
        UserDataManager.AddValueChangedHandler("key_ticket", (value) => { txtTicket.text = AppData.Ticket.ToString(); });
    }

    public override void Show()
    {
        base.Show();

        txtTicket.text = AppData.Ticket.ToString();
        foreach (UIGirlThumbListItem item in cells)
            item.Refresh();
        // The pointing hand stays visible until OnBtnGo sets the ProposalBtn tutorial flag.
        hand.SetActive(!AppData.GetTutorial((int)AppData.eTutorial.ProposalBtn));

        GamePanel.Instance.hands[(int)GamePanel.eHand.Proposal].SetActive(false);
        UpdateInfo();
    }

    protected override void EndHide()
    {
        base.EndHide();

        // The FirstPlayReward flag is not set here, so the reward notice comes back on every close
        // until that flag is set elsewhere. An active bonus timer also blocks it.
        if (!AppData.GetTutorial((int)AppData.eTutorial.FirstPlayReward) && !UIBonusTimer.Instance.Visible)
        {
            UIMessage.Instance.ShowLocalizedText("first_play_reward", UIMessage.SHOW_TIME);
            UINotice.Instance.ShowLocalizedText("first_play_reward");
            UIBonusTimer.Instance.Show();
        }
    }

    /// <summary>
    /// Finds the first cell whose toggle is on and refreshes the info area for that index. If no
    /// toggle is on, the info area keeps its old content.
    /// </summary>
    public void UpdateInfo()
    {
        for (int i = 0; i < NumberOfCells(); i++)
        {
            if (cells[i].toggle.isOn)
            {
                Refresh(i);
                break;
            }
        }
    }

    public void UpdateData()
    {
        Create(NumberOfCells());
        // Selecting cell 0 here means UpdateInfo always finds a selection after the first build.
        cells[0].toggle.isOn = true;
    }

    /// <summary>
    /// Fills the info area for cell index. A clear value of 2 shows "O" and hides the ticket icon.
    /// Any other value shows "X" and keeps the icon.
    /// </summary>
    public void Refresh(int index)
    {
        int clear = AppData.GetGirlClear(index);
        // Indexes 0 to 30 get a localized key padded to two digits. For example, index 7 gives
        // "girl_07". Indexes 31 and 32 show "???".
        txtName.text = index < 31 ? GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index)) : "???";
        txtBikini.text = (clear == 2) ? "O" : "X";
        for (int i = 0; i < items.Length; i++)
            items[i].UpdateData(i, index);

        objTicket.SetActive(!(clear == 2));
    }

    public override void Hide()
    {
        if (!AppData.GetTutorial((int)AppData.eTutorial.RomanceOpen))
        {
            // The same formatted text goes to both the timed message and the notice. The flag is
            // set right after, so this shows only once.
            UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), 5), UIMessage.SHOW_TIME);
            UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), 5));
            AppData.SetTutorial((int)AppData.eTutorial.RomanceOpen, true);
        }

        base.Hide();
    }

    public void OnBtnGo()
    {
        // Nothing happens when GirlManager has no entry for the selected index.
        if (GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl) == null)
            return;

        // The tutorial flag flips before the clear-state checks, so the hand goes away even if the
        // attempt is then refused.
        if (!AppData.GetTutorial((int)AppData.eTutorial.ProposalBtn))
        {
            hand.SetActive(false);
            AppData.SetTutorial((int)AppData.eTutorial.ProposalBtn, true);
        }

        // Clear value 0 refuses with a message and spends nothing. Value 1 costs one ticket and is
        // refused when none are left. Value 2, or any other value, goes ahead free.
        int clear = AppData.GetGirlClear(UserDataManager.SelectedGirl);
        if (clear == 0)
        {
            UIMessage.Instance.ShowLocalizedText("clear_boss", UIMessage.SHOW_TIME);
            return;
        }
        else if (clear == 1)
        {
            if (AppData.Ticket < 1)
            {
                UIMessage.Instance.ShowLocalizedText("not_enough_ticket", UIMessage.SHOW_TIME);
                return;
            }
            else
                AppData.Ticket--;
        }

        IgaworksManager.Retention("Romance", "Go");
        IgaworksManager.FirstTimeExperience("Romance", "Go");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Romance", "Go", AppData.Level.ToString());

        // The clear state is read again here. It is the same value checked above, because only the
        // ticket changed.
        TapjoyUnity.Tapjoy.TrackEvent("Romance", "Go",
            UserDataManager.SelectedGirl.ToString(), AppData.GetGirlClear(UserDataManager.SelectedGirl).ToString(),
            "Level", AppData.Level, "Rebirth", AppData.Rebirth, null, 0L);

        HighLowPanel.Instance.Show();
        AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Count);

        // Refreshes the info area after the attempt so the ticket icon and bikini mark match the
        // current clear state.
        UpdateInfo();
    }
}
