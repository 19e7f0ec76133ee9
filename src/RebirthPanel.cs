/*
 * Runs the rebirth result card. Awake reads the pool sizes for names and descriptions from the
 * shared sheet. Show picks a random name different from the last one and refreshes the first skill
 * cell's name. AnimShow and AnimHide stagger slide and scale-fade coroutines and wait only on the
 * last one. When the hide finishes, a rebirth count that matches a threshold unlocks a story entry
 * and opens RealGirlPanel for it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RebirthPanel : BasePanel
{
    private const float START_SIZE = 1.1f;

    // 환생 스토리 여친에 추가됨
    private const int StartRealGirlIndex = 26;
    /// <summary>
    /// Rebirth counts that unlock a story entry. Threshold i maps to real-girl index
    /// StartRealGirlIndex + i.
    /// </summary>
    public static int[] RealGirl = new int[] { 1, 5, 10, 20, 50, 100 };

    public static RebirthPanel Instance { get; private set; }

    // Internal
    public Image[] imgEffect;
    public Text txtName;
    public Text[] txtDesc;
    public GameObject btnGo;
    public GameObject btnCamera;
    public CanvasGroup profile;
    /// <summary>
    /// Set to -1 and not read in this class.
    /// </summary>
    private int lastDesc = -1;

    protected override void Awake()
    {
        base.Awake();

        RebirthPanel.Instance = this;
        AppData.ManCount = GoogleDocAPI.GetValue<int>("Common", 9, 3, 0);
        AppData.ManDescCount = GoogleDocAPI.GetValue<int>("Common", 10, 3, 0);
    }

    public override void Show()
    {
        base.Show();
        btnGo.SetActive(false);
        btnCamera.SetActive(false);

        // Name
        int index = 0;
        // Draws from 0 up to ManCount - 1 until the result differs from the stored ManName, so the
        // same name never shows twice in a row.
        do
        {
            index = UnityEngine.Random.Range(0, AppData.ManCount);
        }
        while (index == AppData.ManName);
        AppData.ManName = index;

        txtDesc[0].text = GoogleDocsLocalization.Instance.Get(string.Format("man_name_{0:00}", AppData.ManName));

        AdsManager.Instance.HideBottom();
        // SkillPanel reads the newly stored ManName for its first cell.
        SkillPanel.Instance.UpdateName();
    }

    protected override IEnumerator AnimShow()
    {
        // As in RealGirlPanel, each time this card animates in, one ticket is added.
        AppData.Ticket++;
        SoundManager.Instance.Play("date_change");

        StartCoroutine(AnimSlide(imgEffect[0], true, true));
        StartCoroutine(AnimSlide(imgEffect[1], false, true));
        StartCoroutine(AnimScaleFade(imgEffect[2], true));
        StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.1f));
        StartCoroutine(AnimScaleFade(imgEffect[4], true));
        StartCoroutine(AnimScaleFadeCanvas(profile, true, 0.5f));

        for (int i = 0; i < txtDesc.Length; i++)
            StartCoroutine(AnimScaleFade(txtDesc[i], true, 0.5f + 0.1f * i));
        yield return StartCoroutine(AnimScaleFade(txtName, true, 0.3f));

        btnGo.SetActive(true);
        btnCamera.SetActive(true);
        EndShow();
    }

    protected override IEnumerator AnimHide()
    {
        StartCoroutine(AnimSlide(imgEffect[0], true, false));
        StartCoroutine(AnimSlide(imgEffect[1], false, false));

        StartCoroutine(AnimScaleFadeCanvas(profile, false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));

        for (int i = 0; i < txtDesc.Length; i++)
            StartCoroutine(AnimScaleFade(txtDesc[i], false, 0.1f + 0.1f * i));

        StartCoroutine(AnimScaleFade(imgEffect[4], false, 0.45f));
        StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.35f));
        // imgEffect[2] has the 0.75 s delay. Waiting on it puts EndHide after the other hide
        // animations.
        yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

        EndHide();
        AdsManager.Instance.ShowBottom();

        // With Rebirth 10, i is 2 and index 28 is unlocked if its album value is still 0. The
        // thresholds are all different, so at most one entry unlocks on each hide.
        for (int i = 0; i < RealGirl.Length; i++)
        {
            if (AppData.RealAlbum[StartRealGirlIndex + i] == 0 && AppData.Rebirth == RealGirl[i])
            {
                AppData.RealAlbum[StartRealGirlIndex + i] = 1;
                AppData.RealLevel[StartRealGirlIndex + i] = 1;
                // The unlock runs after EndHide and ShowBottom, so RealGirlPanel opens once this
                // card is closed.
                RealGirlPanel.Instance.Show(GirlManager.Instance.GetRealGirl(StartRealGirlIndex + i).Index);
            }
        }
    }

    /// <summary>
    /// Same blend as RealGirlPanel's version. Alpha goes 0→1 with scale 1.1→1 when fading in, the
    /// reverse when fading out, and the scale is restored at the end.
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
    /// Blends CanvasGroup.alpha instead of one graphic's color, so the whole profile group fades
    /// together. Scale and timing match AnimScaleFade.
    /// </summary>
    private IEnumerator AnimScaleFadeCanvas(CanvasGroup img, bool fade, float delay = 0)
    {
        // Init
        img.alpha = fade ? 0 : 1;

        Transform tm = img.transform;
        Vector3 scale = tm.localScale;
        tm.localScale = scale * (fade ? START_SIZE : 1);

        // Delay
        yield return new WaitForSeconds(delay);

        // Do
        float time = 0;
        float duration = DURATION;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            img.alpha = Mathf.Lerp(fade ? 0f : 1f, fade ? 1f : 0f, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1, fade ? 1f : START_SIZE, time / duration);
        }

        tm.localScale = scale;
    }

    /// <summary>
    /// Sine-eased one-second slide between ±1000 and 0 on x. On slide-out the image is deactivated
    /// at the end.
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
    /// Scales the text from 1.5 to 1 while it fades in over 0.75 s. It holds for one second, then
    /// reverses over 0.7 s and deactivates the text.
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

        // This message stays up for 4 seconds instead of UIMessage.SHOW_TIME.
        UIMessage.Instance.ShowLocalizedText("rebirth_success", 4f);
    }
}
