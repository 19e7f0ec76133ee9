/*
 * Tracks star progress for one trip item: Init shows its image and clears every star toggle, and
 * each Open lights the next toggle in child order, setting Clear once all are lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITripItem : MonoBehaviour
{
    public int Index { get; private set; }
    public bool Clear { get; private set; }

    public Image imgItem;
    public GameObject stars;

    private Toggle[] btnStars;

    private int current;

    private void Awake()
    {
        btnStars = stars.GetComponentsInChildren<Toggle>();
    }

    public void Init(int index)
    {
        Index = index;

        current = 0;
        imgItem.overrideSprite = AppData.ItemImage[index];
        foreach (var toggle in btnStars)
            toggle.isOn = false;

        Clear = false;
    }

    public void Open()
    {
        btnStars[current++].isOn = true;
        Clear = current == btnStars.Length;
    }
}
