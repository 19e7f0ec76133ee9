/*
 * A photo card with a name and a Toggle on the same object. IsChecked reads that toggle, which is
 * cached in Awake, so it needs Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPolaroidItem : MonoBehaviour {
    public Image imgPhoto;
    public Text txtName;
    public Image[] imgStars;
    
    public bool IsChecked {
        get {
            return toggle.isOn;
        }
    }

    private void Awake() {
        toggle = GetComponent<Toggle>();
    }

    public void UpdateData(Sprite photo, string name) {
        imgPhoto.overrideSprite = photo;
        txtName.text = name;
    }

    private Toggle toggle;
}
