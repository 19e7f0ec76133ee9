using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to salvage an owned real girl; OK takes her out of the rotation and her slot.
/// </summary>
public class RealGirlPopup : BasePopup
{
	public static RealGirlPopup Instance { get; private set; }

	// Internal
	public Text txtName;
	public Image imgIcon;

	private RealGirlData data;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void Show(RealGirlData data)
	{
		this.data = data;
		Show();
		txtName.text = data.Name;
		imgIcon.overrideSprite = data.Icon;
	}

	/// <summary>
	/// The later slots move up one, so the owned girls stay in slots 0 to RealCount - 1. She stays in
	/// the album.
	/// </summary>
	public override void OnBtnOK()
	{
		base.OnBtnOK();

		GirlManager.Instance.RemoveRealGirl(data.ImageIndex);
		for (int i = data.SlotIndex; i < AppData.RealCount - 1; i++)
			AppData.RealSlot[i] = AppData.RealSlot[i + 1];
		AppData.RealCount--;
		AppData.RealLevel[data.Index] = 0;

		RealPanel.Instance.Create();
	}
}
