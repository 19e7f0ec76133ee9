/*
 * Plays a boss-entrance animation built from several UI images and a text, each driven by its own
 * coroutine. AnimBoss staggers the pieces: two images slide in from opposite sides together with
 * the text, then two more images grow at 0.1 s and 0.3 s. IsShowing stays true for a fixed 2.3 s
 * from the start, not until the last piece ends. The effects ease with a quarter sine,
 * sin(t/d·π/2), which rises fast and slows as it reaches 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class BossEffect : MonoBehaviour
{
    public Image[] imgEffect;
    public Text txt;

    public static BossEffect Instance { get; private set; }

    public bool IsShowing { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        // A repeated Show stops every running piece, including those started by AnimBoss, before
        // the sequence starts over, so the IsShowing timing restarts too.
        StopAllCoroutines();
        StartCoroutine(AnimBoss());
    }

    IEnumerator AnimBoss()
    {
        IsShowing = true;
        StartCoroutine(AnimEffect3(imgEffect[2], true));
        StartCoroutine(AnimEffect3(imgEffect[3], false));
        StartCoroutine(AnimEffect4(txt));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(AnimEffect(imgEffect[0]));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(AnimEffect(imgEffect[1]));
        yield return new WaitForSeconds(2f);
        IsShowing = false;
    }
    IEnumerator AnimEffect(Image img)
    {
        float time = 0f;
        float duration = 0.75f;

        img.gameObject.SetActive(true);
        img.transform.localScale = Vector3.one;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
            // Scale grows from 0 toward 175 along the quarter sine; at half the duration (0.375 s)
            // sin(π/4)≈0.71, giving about 124.
            img.transform.localScale = Vector3.one * Mathf.Sin(time / duration * Mathf.PI * 0.5f) * 175;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect2(Image img)
    {
        float time = 0f;
        float duration = 0.75f;

        img.gameObject.SetActive(true);
        img.transform.localScale = Vector3.one;
        Color color = Color.white;
        color.a = 0f;
        img.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            img.transform.localScale = Vector3.one * Mathf.Lerp(1f, 0.75f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            img.color = color;
        }

        time = 0f;
        duration = 0.5f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            img.transform.localScale = Vector3.one * Mathf.Lerp(0.75f, 2f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            color.a = 1f - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            img.color = color;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect3(Image img, bool left)
    {
        float time = 0f;
        float duration = 1f;

        img.gameObject.SetActive(true);

        Vector3 pos = img.transform.localPosition;
        // The left image starts at −1000 and leaves toward +1000, so it crosses the whole screen;
        // the right image mirrors this.
        pos.x = left ? (-1000) : 1000;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            pos.x = Mathf.Lerp(left ? (-1000) : 1000, 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }

        // The image holds at the centre for 0.5 s, then exits in half its entry time.
        yield return new WaitForSeconds(0.5f);

        time = 0f;
        duration = 0.5f;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            pos.x = Mathf.Lerp(0, left ? 1000 : (-1000), Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }

        img.gameObject.SetActive(false);
    }

    IEnumerator AnimEffect4(Text txt)
    {
        float time = 0f;
        float duration = 0.75f;

        txt.gameObject.SetActive(true);
        txt.transform.localScale = Vector3.one;
        Color color = Color.white;
        color.a = 0f;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            // The text shrinks from 1.5 to 1 while fading in, holds for 0.5 s, then grows back to
            // 1.5 while fading out over 0.7 s.
            txt.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        yield return new WaitForSeconds(0.5f);

        time = 0f;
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
}
