/*
 * Shows one toast message by fading a canvas group in, holding it and fading it out. A four-state
 * machine drives this, and Show reads it so a new message reuses the running animation instead of
 * starting more coroutines. A newer message replaces the text at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMessage : MonoBehaviour {
    public CanvasGroup canvas;
    public Text txtMessage;
    public const float SHOW_TIME = 3f;

    public static UIMessage Instance { get; private set; }

    private void Awake() {
        Instance = this;

        canvas.alpha = 0f;
        Vector3 pos = transform.localPosition;
        pos.x = 0f;
        transform.localPosition = pos;
    }

    public void Show(string message, float duration = SHOW_TIME) {
        txtMessage.text = message;
        this.duration = duration;
        switch (state) {
            case eState.Idle:
                StartCoroutine(AnimMessage(true));
                break;
            // A fade-in already running simply continues with the new text.
            case eState.FadeIn:
                break;
            case eState.Wait:
                // Restarts the hold so the new text gets its full duration.
                animTime = 0f;
                break;
            case eState.FadeOut:
                // Turns the running fade around mid-way. Because animTime is kept, alpha jumps
                // from 1 - t/0.5 to t/0.5: at t = 0.1 it goes from 0.8 to 0.2, then rises to 1,
                // and the hold follows.
                state = eState.FadeIn;
                break;
        }
    }

    public void ShowLocalizedText(string key, float duration = SHOW_TIME) {
        Show(GoogleDocsLocalization.Instance.Get(key), duration);
    }

    private IEnumerator AnimMessage(bool isIn) {
        state = isIn ? eState.FadeIn : eState.FadeOut;
        animTime = 0f;
        // This local 0.5 fade length shadows the hold-duration field used by AnimWait.
        float duration = 0.5f;
        while (animTime < duration) {
            yield return new WaitForFixedUpdate();
            animTime += Time.fixedDeltaTime;
            canvas.alpha = state == eState.FadeIn ? animTime / duration : 1f - animTime / duration;
        }
        if (state == eState.FadeIn) {
            StartCoroutine(AnimWait());
        } else {
            state = eState.Idle;
        }
    }

    private IEnumerator AnimWait() {
        state = eState.Wait;
        animTime = 0f;
        while (animTime < duration) {
            yield return new WaitForFixedUpdate();
            animTime += Time.fixedDeltaTime;
        }
        StartCoroutine(AnimMessage(false));
    }
    
    private enum eState {
        Idle = 0,
        FadeIn,
        Wait,
        FadeOut
    }

    private Queue<string> qMessage = new Queue<string>();
    private bool animMessage;
    private eState state;
    private float animTime;
    private float duration = 3f;
}
