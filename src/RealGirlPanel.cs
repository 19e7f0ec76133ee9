/*
 * Shows a reveal card for one entry from GirlManager's real-girl data. Show(index) fills the name,
 * the two effect lines and the image, and hides the buttons and the bottom ad. AnimShow and
 * AnimHide then run slide and scale-fade coroutines side by side. Each waits only on its last
 * coroutine before calling EndShow or EndHide. OnBtnGo closes the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RealGirlPanel : BasePanel
{
    private const float START_SIZE = 1.1f;

    public static RealGirlPanel Instance { get; private set; }

    // Internal
    public Image[] imgEffect;
    public Text txtName;
    public Text txtDesc;
    public GameObject btnGo;
    public GameObject btnCamera;

    protected override void Awake()
    {
        base.Awake();

        RealGirlPanel.Instance = this;
    }

    public void Show(int index)
    {
        Show();
        // The buttons stay hidden until AnimShow finishes, so the card can't be closed
        // mid-animation.
        btnGo.SetActive(false);
        btnCamera.SetActive(false);

        // Name
        RealGirlData data = GirlManager.Instance.GetRealGirl(index);
        txtName.text = data.Name;
        txtDesc.text = string.Format("{0}\n{1}", data.EffectXDesc, data.EffectYDesc);
        imgEffect[3].overrideSprite = data.Image;

        AdsManager.Instance.HideBottom();
    }

    protected override IEnumerator AnimShow()
    {
        // Every time the card is shown, one ticket is added to AppData.
        AppData.Ticket++;
        SoundManager.Instance.Play("date_change");

        StartCoroutine(AnimSlide(imgEffect[0], true, true));
        StartCoroutine(AnimSlide(imgEffect[1], false, true));
        StartCoroutine(AnimScaleFade(imgEffect[2], true));
        StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.5f));
        StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
        // Only the description fade is awaited. Its 0.6 s delay is the longest here, so it ends
        // last, and the buttons turn back on after it.
        yield return StartCoroutine(AnimScaleFade(txtDesc, true, 0.6f));

        btnGo.SetActive(true);
        btnCamera.SetActive(true);
        EndShow();
    }

    protected override IEnumerator AnimHide()
    {
        StartCoroutine(AnimSlide(imgEffect[0], true, false));
        StartCoroutine(AnimSlide(imgEffect[1], false, false));

        StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));
        StartCoroutine(AnimScaleFade(txtDesc, false, DURATION));
        // imgEffect[2] has the longest hide delay (0.75 s). Waiting on it means EndHide and the
        // bottom ad come after every other element has finished.
        yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

        EndHide();
        AdsManager.Instance.ShowBottom();
    }

    /// <summary>
    /// Sets the starting alpha and scale, waits delay seconds, then blends both over DURATION in
    /// fixed-update steps. Fading in goes from alpha 0 at 1.1× scale to alpha 1 at 1×. At half of
    /// DURATION that is alpha 0.5 and scale 1.05. Fading out runs the other way. The original scale
    /// comes back at the end, but the final alpha stays.
    /// </summary>
    private IEnumerator AnimScaleFade(Graphic img, bool fade, float delay = 0)
    {
        // Init
        Color color = img.color;
        color.a = fade ? 0 : 1;
        img.color = color;

        Transform tm = img.transform;
        Vector3 scale = tm.localScale;
        tm.localScale = scale * (fade ? START_SIZE : 1);

        // Delay
        yield return new WaitForSeconds(delay);

        // Do
        float time = 0;
        float duration = DURATION;
        // The starting alpha is assigned again after the delay in case something else changed the
        // color while waiting.
        img.color = color;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            color.a = Mathf.Lerp(fade ? 0f : 1f, fade ? 1f : 0f, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1, fade ? 1f : START_SIZE, time / duration);
            img.color = color;
        }

        tm.localScale = scale;
    }

    /// <summary>
    /// Slides an image along x over one second with a sine ease-out. Sliding in, it goes from -1000
    /// (left) or +1000 (right) to 0. For example, at t = 0.5 s, sin(π/4) ≈ 0.707 puts a left image
    /// at about -293. Sliding out, it goes from 0 to the opposite side, and the image is
    /// deactivated at the end.
    /// </summary>
    private IEnumerator AnimSlide(Image img, bool left, bool isIn)
    {
        float time = 0;
        float duration = 1;

        img.gameObject.SetActive(true);
        Vector3 pos = img.transform.localPosition;
        pos.x = isIn ? (left ? -1000 : 1000) : 0;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            if (isIn)
            {
                pos.x = Mathf.Lerp(left ? -1000f : 1000f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            }
            else
            {
                pos.x = Mathf.Lerp(0f, left ? 1000f : -1000f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            }

            img.transform.localPosition = pos;
        }

        if (!isIn)
            img.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the text in while its scale goes from 1.5 to 1 over 0.75 s. It holds for one second,
    /// then reverses over 0.7 s and deactivates the text.
    /// </summary>
    private IEnumerator AnimEffect4(Text txt)
    {
        float time = 0;
        float duration = 0.75f;

        txt.gameObject.SetActive(true);
        txt.transform.localScale = Vector3.one;
        Color color = Color.white;
        color.a = 0;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        yield return new WaitForSeconds(1f);

        time = 0;
        duration = 0.7f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));

            color.a = 1f - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        txt.gameObject.SetActive(false);
    }

    public void OnBtnGo()
    {
        btnGo.SetActive(false);
        btnCamera.SetActive(false);
        Hide();
    }
}
