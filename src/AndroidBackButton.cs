/*
 * Turns the Escape key, which Android reports for its back button, into a close action checked
 * once per frame. Popups are tried in a fixed order and only the first visible one is cancelled,
 * so two open popups need two presses. With no popup open, the game panel's current sub-panel is
 * hidden; with nothing open at all, the exit popup is shown.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
    void Update()
    {
        // The editor platforms also pass this check, so Escape behaves the same way in the editor.
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (RebirthPopup.Instance.Visible)
                {
                    RebirthPopup.Instance.OnBtnCancel();
                }
                else if (FreeChargerPopup.Instance.Visible)
                {
                    FreeChargerPopup.Instance.OnBtnCancel();
                }
                else if (CloudPopup.Instance.Visible)
                {
                    CloudPopup.Instance.OnBtnCancel();
                }
                else if (SharePopup.Instance.Visible)
                {
                    SharePopup.Instance.OnBtnCancel();
                }
                else if (RealGirlPopup.Instance.Visible)
                {
                    RealGirlPopup.Instance.OnBtnCancel();
                }
                else if (NotePopup.Instance.Visible)
                {
                    NotePopup.Instance.OnBtnCancel();
                }
                else if (CommonPopup.Instance.Visible)
                {
                    CommonPopup.Instance.OnBtnCancel();
                }
                else if (AlbumPopup.Instance.Visible)
                {
                    AlbumPopup.Instance.OnBtnCancel();
                }
                else if (ExitPopup.Instance.Visible)
                {
                    ExitPopup.Instance.OnBtnCancel();
                }
                else if (GamePanel.Instance.Current != null && GamePanel.Instance.Current.Visible)
                {
                    GamePanel.Instance.Current.Hide();
                }
                else
                {
                    ExitPopup.Instance.Show();
                }
            }
        }
    }
}
