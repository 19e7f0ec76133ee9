using UnityEngine;

/// <summary>
/// Asks to share the game; OK counts the share for its quest.
/// </summary>
public class SharePopup : BasePopup
{
	public static SharePopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnBtnOK()
	{
		base.OnBtnOK();

		AppData.Share++;
		GamePanel.Instance.imgQuestNew.SetActive(QuestPanel.Instance.CheckNew());
	}
}
