/*
 * A trip panel cell that reveals once: Index -1 means a miss, and any other index an item whose
 * image comes from AppData.ItemImage. Open switches the sprite, plays a sound and reports the
 * index to TripPanel.Open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITripCell : MonoBehaviour
{
    private Image imgBackground;

    public Image imgItem;

    public int Index { get; private set; }
    public bool Opened { get; private set; }

    private void Awake()
    {
        imgBackground = GetComponent<Image>();
    }

    public void Init(int index)
    {
        Index = index;
        Opened = false;

        imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "trip_none");
        imgItem.gameObject.SetActive(false);
    }

    public void Open()
    {
        // Ignored once opened or while the panel's count is zero; Init clears the opened flag.
        if (Opened || TripPanel.Instance.Count == 0)
            return;

        Opened = true;

        imgBackground.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", Index == -1 ? "trip_fail" : "trip_success");
        if (Index > -1)
        {
            imgItem.gameObject.SetActive(true);
            imgItem.overrideSprite = AppData.ItemImage[Index];
        }
        SoundManager.Instance.Play(Index > -1 ? "puzzle_good" : "puzzle_error");
        TripPanel.Instance.Open(Index);
    }
}
