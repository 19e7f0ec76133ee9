using UnityEngine;

/// <summary>
/// Shares a picture of the screen under it: opening takes the screenshot, OK counts the share.
/// </summary>
public class SharePopup : BasePopup
{
	public const string SCREENSHOT = "share.png";

	public static SharePopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		Application.CaptureScreenshot(SCREENSHOT);
		base.Show();
	}

	public override void OnBtnOK()
	{
		base.OnBtnOK();

		AppData.Share++;
		GamePanel.Instance.imgQuestNew.SetActive(QuestPanel.Instance.CheckNew());
	}
}
