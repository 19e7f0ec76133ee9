using UnityEngine;

/// <summary>
/// Album of the real girls; each child UIAlbumItem is the slot of the girl with its hierarchy index.
/// </summary>
public class AlbumPopup : BasePopup
{
	public static AlbumPopup Instance { get; private set; }

	// Internal
	public Transform tmGrid;

	private UIAlbumItem[] items;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		items = tmGrid.GetComponentsInChildren<UIAlbumItem>();
	}

	public override void Show()
	{
		base.Show();

		for (int i = 0; i < items.Length; i++)
		{
			items[i].Init(i);
			items[i].Show();
		}
	}
}
