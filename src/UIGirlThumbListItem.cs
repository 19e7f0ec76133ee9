using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One girl of the romance list; dark until her boss is beaten, with a mark once her outfit is owned.
/// </summary>
public class UIGirlThumbListItem : UIListItem
{
	public Toggle toggle;
	public Image imgThumb;
	public GameObject imgBikini;

	public override void UpdateData(int index)
	{
		base.UpdateData(index);
		imgThumb.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("girl_thumb_{0:00}", index));
		Refresh();
	}

	public override void Refresh()
	{
		int clear = AppData.GetGirlClear(Index);
		imgThumb.color = clear == 0 ? (Color)new Color32(0, 0, 0, 128) : Color.white;
		imgBikini.SetActive(clear == 2);
	}

	/// <summary>
	/// Picks this girl for the romance: the other toggles go off, as in a toggle group.
	/// </summary>
	public void OnClick()
	{
		foreach (UIGirlThumbListItem item in transform.parent.GetComponentsInChildren<UIGirlThumbListItem>())
			item.toggle.isOn = item == this;

		UserDataManager.SelectedGirl = Index;
		ProposalPanel.Instance.UpdateInfo();
	}
}
