using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: level, coins, gems, tickets and tap damage, the menu and skill buttons, the tutorial
/// hands, and the one menu panel open at a time.
/// </summary>
public class GamePanel : BasePanel
{
	public enum eHand
	{
		Main,
		Proposal,
		Shop,
		Real
	}

	public static GamePanel Instance { get; private set; }

	// Internal
	public GameObject[] hands;
	public GameObject[] btnSkill;
	public GameObject[] btnMenu;
	public GameObject imgQuestNew;
	public Image imgBanner;
	public Text txtLevel;
	public Text txtCoin;
	public Text txtGem;
	public Text txtTicket;

	/// <summary>
	/// The menu panel opened last through Show(panel).
	/// </summary>
	public BasePanel Current { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
		// The HUD is on screen from the start.
		Visible = true;
		State = eState.Show;

		UserDataManager.AddValueChangedHandler("key_level", (value) => { UpdateInfo(); });
		UserDataManager.AddValueChangedHandler("key_coin", (value) => { UpdateInfo(); });
		UserDataManager.AddValueChangedHandler("key_gem", (value) => { UpdateInfo(); });
		UserDataManager.AddValueChangedHandler("key_ticket", (value) => { UpdateInfo(); });
		// Skill rows and the quest mark follow the values they read as play changes them.
		UserDataManager.AddValueChangedHandler("key_date_point", (value) => { SkillPanel.Instance.CheckNew(); });
		foreach (string key in new[] { "key_date_count", "key_total_date_point", "key_level", "key_gift_level_up", "key_note_count", "key_total_gem",
			"key_real_count", "key_rebirth", "key_share", "key_review", "key_quest_link", "key_skill_count_1", "key_skill_count_2", "key_skill_count_3", "key_skill_count_4" })
			UserDataManager.AddValueChangedHandler(key, (value) => { imgQuestNew.SetActive(QuestPanel.Instance.CheckNew()); });
	}

	protected override void Start()
	{
		base.Start();

		// The first-skill hint shows until SkillPanel ends the tutorial.
		hands[(int)eHand.Main].SetActive(UserDataManager.GetInt("key_tutorial", 0) != (int)AppData.eTutorial.TutorialEnd);
		UpdateData();
	}

	/// <summary>
	/// Opens panel and closes the one open before; the open panel again closes it.
	/// </summary>
	public void Show(BasePanel panel)
	{
		if (Current == panel && panel.Visible)
		{
			panel.Hide();
			return;
		}

		if (Current != null && Current.Visible)
			Current.Hide();

		Current = panel;
		panel.Show();
	}

	/// <summary>
	/// Redraws everything the HUD takes from the saved values and the sheets.
	/// </summary>
	public void UpdateData()
	{
		for (int i = 0; i < btnSkill.Length; i++)
			btnSkill[i].SetActive(AppData.SkillLevel[i + 1] > 0);

		imgQuestNew.SetActive(QuestPanel.Instance.CheckNew());
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		txtLevel.text = string.Format("Lv.{0}", AppData.Level + 1);
		txtCoin.text = AppData.Coin.ToString("N0");
		txtGem.text = AppData.Gem.ToString("N0");
		txtTicket.text = AppData.Ticket.ToString("N0");
	}

	/// <summary>
	/// Offers the note's love points; OK pays them and counts the note.
	/// </summary>
	public void OnBtnNote()
	{
		double reward = DataManager.Girl.Bonus;
		NotePopup.Instance.SetOKHandler(() =>
		{
			AppData.DatePoint += reward;
			AppData.NoteCount++;
		}).Show(string.Format("LOVE POINT\n{0}", Utils.ToMetricPrefixString(reward)));
	}

	public void EndTutorial()
	{
		hands[(int)eHand.Main].SetActive(false);
	}
}
