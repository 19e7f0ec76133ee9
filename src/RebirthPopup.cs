using UnityEngine;

/// <summary>
/// Asks for a rebirth. OK starts over from level 1 with no love points, skills or gifts, keeping
/// coins, gems, tickets, real girls and outfits, and shows RebirthPanel.
/// </summary>
public class RebirthPopup : BasePopup
{
	public static RebirthPopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnBtnOK()
	{
		base.OnBtnOK();

		AppData.Rebirth++;
		AppData.Level = 0;
		AppData.StageCount = 0;
		AppData.DatePoint = 0;
		for (int i = 0; i < SkillManager.SKILL_LEVEL_LIMIT.Length; i++)
			AppData.SkillLevel[i] = 0;
		for (int i = 0; i < AppData.ItemCount; i++)
			AppData.ItemLevel[i] = 0;

		GirlManager.Instance.Restart();
		SkillPanel.Instance.UpdateData();
		GiftPanel.Instance.UpdateData();
		GamePanel.Instance.UpdateData();

		if (GamePanel.Instance.Current != null && GamePanel.Instance.Current.Visible)
			GamePanel.Instance.Current.Hide();
		RebirthPanel.Instance.Show();
	}
}
