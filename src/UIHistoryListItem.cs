using UnityEngine.UI;

/// <summary>
/// One row of the history: the tenth level it stands for and the boss girl met there.
/// </summary>
public class UIHistoryListItem : UIListItem
{
	public Text txtLevel;
	public Text txtName;

	public override void UpdateData(int index)
	{
		base.UpdateData(index);

		// Row 0 is shown level 10, stored level 9, whose boss is girl 9 % 31.
		int level = (index + 1) * 10;
		txtLevel.text = string.Format("Lv.{0}", level);
		txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", (level - 1) % 31));
	}
}
