/*
 * Shows a one-line notice, from a raw string or a localization key, turning line breaks into
 * spaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotice : MonoBehaviour {
    public Text txtNotice;
    
    public static UINotice Instance { get; private set; }

    private void Awake() {
        Instance = this;
    }

    public void Show(string message) {
        txtNotice.text = message.Replace("\n", " ");
    }

    public void ShowLocalizedText(string key) {
        Show(GoogleDocsLocalization.Instance.Get(key));
    }
}
