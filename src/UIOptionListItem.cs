/*
 * The menu key sets this option row's name, its description (the key plus "_desc") and its icon
 * sprite ("icon_" plus the key). Clicking passes the row index to the callback given in
 * UpdateData.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionListItem : UIListItem {
    public delegate void OnOptionHandler(int index);
    public Image imgBackground;
    public Image imgIcon;
    public Text txtName;
    public Text txtDesc;
    public GameObject imgOff;
    public GameObject imgNew;
    private OnOptionHandler onOptionHandler;

    public void UpdateData(int index, string menu, OnOptionHandler callback) {
        base.UpdateData(index);
        txtName.text = GoogleDocsLocalization.Instance.Get(menu);
        txtDesc.text = GoogleDocsLocalization.Instance.Get(menu + "_desc");
        imgIcon.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", string.Format("icon_{0}", menu));
        imgIcon.SetNativeSize();
        imgOff.SetActive(false);

        onOptionHandler = callback;
    }

    public void Click() {
        // With no callback set, a click does nothing.
        if (onOptionHandler != null) onOptionHandler(Index);
    }
}
