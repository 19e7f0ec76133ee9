/*
 * One album slot for a real-girl index. Init loads the picture as a half-transparent black
 * silhouette and clears the goal text. Show uses AppData.RealAlbum[Index] == 1 to decide between
 * the collected look and the empty look. OnClick opens RealGirlPanel only for a collected slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAlbumItem : MonoBehaviour
{
	#region Public Fields
	public Image imgBackground;
	public Image imgGirl;
	public Text txtGoal;
	public GameObject imgBar;
	#endregion

	#region Properties
	public int Index { get; private set; }
	#endregion

	#region Public Methods
	public void Init(int index)
	{
		Index = index;

		RealGirlData girl = GirlManager.Instance.GetRealGirl(index);
		this.imgGirl.overrideSprite = girl.Image;
		this.imgGirl.color = new Color32(0, 0, 0, 128);
		this.imgGirl.gameObject.SetActive(true);
		this.txtGoal.text = string.Empty;
	}

	public void Show()
	{
		// The bar shows only on collected slots with index 20 or more.
		imgBar.SetActive(AppData.RealAlbum[Index] == 1 && Index >= 20);
		if (AppData.RealAlbum[Index] == 1)
		{
			imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_success");
			this.imgGirl.color = Color.white;
			if (Index >= 20)
			{
				this.txtGoal.text = GoogleDocsLocalization.Instance.Get("album_rewarded");
			}
		}
		else
		{
			imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "album_empty");
			this.imgGirl.color = new Color32(0, 0, 0, 128);

			if (Index >= 20)
			{
				if (Index < 26)
				{
					// Indices 20 to 25 read NextLevelPanel.RealGirl from 0 to 5, and from 26 up
					// they read RebirthPanel.RealGirl[Index - 26]. For example, index 27 reads
					// RebirthPanel.RealGirl[1].
					this.txtGoal.text = string.Format(GoogleDocsLocalization.Instance.Get("album_date"), NextLevelPanel.RealGirl[Index - 20]);
				}
				else
				{
					this.txtGoal.text = string.Format(GoogleDocsLocalization.Instance.Get("album_rebirth"), RebirthPanel.RealGirl[Index - 26]);
				}
			}
		}
	}

	public void OnClick()
	{
		if (AppData.RealAlbum[Index] == 1)
		{
			RealGirlPanel.Instance.Show(Index);
		}
	}
	#endregion
}
