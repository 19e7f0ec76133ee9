/*
 * Shows one intro speech bubble, either typing the text one character per fixed step or setting it
 * all at once. After each change it resizes the bubble and its layout row from the text's rendered
 * size. Only the typed path reports back to IntroPanel when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIIntroTalkItem : MonoBehaviour {
    public Text txtTalk;
    public LayoutElement imgTalk;
    public LayoutElement layout;
    public bool left;
    private string talk;

    public void Talk(string talk, bool immediately = false) {
        txtTalk.text = string.Empty;
        this.talk = talk;
        if (!immediately) {
            StartCoroutine(AnimTalk());
        } else {
            StartCoroutine(AnimEnd());
        }
    }

    /// <summary>
    /// Waits a fixed step after setting the text so the text rect can take its new size before it
    /// is measured.
    /// </summary>
    private IEnumerator AnimEnd() {
        txtTalk.text = string.Empty;
        yield return new WaitForFixedUpdate();
        txtTalk.text = talk;
        yield return new WaitForFixedUpdate();
        // The bubble is the text plus 110 wide and 20 tall, and the row adds 30 on the left side
        // or 10 otherwise. A 200 by 40 text on the left gives a 310 by 60 bubble in a 90-high row.
        imgTalk.preferredWidth = txtTalk.rectTransform.rect.width + 110f;
        imgTalk.preferredHeight = txtTalk.rectTransform.rect.height + 20f;
        layout.preferredHeight = imgTalk.preferredHeight + (left ? 30f : 10f);
    }

    private IEnumerator AnimTalk() {
        for (int i = 0; i < talk.Length; i++) {
            yield return new WaitForFixedUpdate();
            txtTalk.text += talk[i];
            imgTalk.preferredWidth = txtTalk.rectTransform.rect.width + 110f;
            imgTalk.preferredHeight = txtTalk.rectTransform.rect.height + 20f;
            layout.preferredHeight = imgTalk.preferredHeight + (left ? 30f : 10f);
        }
        // An empty talk skips the loop, so OnTalkEnd runs right away.
        IntroPanel.Instance.OnTalkEnd();
    }
}
