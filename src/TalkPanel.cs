/*
 * Shows a dialogue line with optional buttons, then animates the panel in or out. The show and
 * hide coroutines slide it between its resting height, recorded in Start, and 50 units below it,
 * fading the CanvasGroup alpha. Each step waits one fixed update. EndShow or EndHide is called at
 * the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TalkPanel : BasePanel {

    private const float OFFSET_Y = -50;
    private const float DURATION = 0.5f;

    public Text txtTalk;
    public GameObject buttons;
    private CanvasGroup group;

    private float start;

    public static TalkPanel Instance { get; private set; }

    protected override void Awake() {
        base.Awake();

        Instance = this;
        group = GetComponent<CanvasGroup>();
    }

    protected override void Start() {
        Visible = false;
        gameObject.SetActive(false);
        State = eState.Start;
        // Resting height that both animations measure from; it is read here, before any animation
        // has moved the transform.
        start = tm.localPosition.y;
    }

    public void Show(string talk, bool showButtons = false) {
        txtTalk.text = talk;
        buttons.SetActive(showButtons);

        base.Show();
    }

    /// <summary>
    /// Animation that shows the panel.
    /// </summary>
    protected override IEnumerator AnimShow() {
        Vector3 pos = tm.localPosition;
        pos.y = start + OFFSET_Y;
        float alpha = group.alpha = 0;

        float time = 0;

        while (time < DURATION) {

            tm.localPosition = pos;
            yield return new WaitForFixedUpdate();

            time += Time.fixedDeltaTime;

            // Sine easing is fast at first and slows near the end; at time 0.25, sin(π/4) ≈ 0.71,
            // so the panel is about 71% of the way up.
            pos.y = Mathf.Lerp(start + OFFSET_Y, start, Mathf.Sin(time / DURATION * Mathf.PI * 0.5f));
            group.alpha = time / DURATION;
        }

        // The loop computes pos after each yield, so the last computed position is applied here.
        tm.localPosition = pos;
        EndShow();
    }

    /// <summary>
    /// Animation that hides the panel.
    /// </summary>
    protected override IEnumerator AnimHide() {
        Vector3 pos = tm.localPosition;
        pos.y = start;

        float time = 0;

        while (time < DURATION) {

            tm.localPosition = pos;
            yield return new WaitForFixedUpdate();

            time += Time.fixedDeltaTime;

            pos.y = Mathf.Lerp(start, start + OFFSET_Y, Mathf.Sin(time / DURATION * Mathf.PI * 0.5f));
            // Alpha falls linearly from 1 toward 0 while the position eases downward.
            group.alpha = 1 - time / DURATION;
        }

        EndHide();
    }
}
