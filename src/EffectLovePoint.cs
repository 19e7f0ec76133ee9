/*
 * Floating love-point number. Its text is set through LovePoint, and on Show it rises and fades
 * over 0.5 s before deactivating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectLovePoint : EffectBase
{
    const float OFFSET = 0.5f;

    private double lovePoint;
    private Text txt;

    protected override void Awake()
    {
        base.Awake();

        txt = GetComponent<Text>();
    }

    public double LovePoint
    {
        get
        {
            return lovePoint;
        }
        set
        {
            lovePoint = value;
            txt.text = Utils.ToMetricPrefixString(lovePoint);
        }
    }

    public override void Show(Vector3 position)
    {
        // Only the scale is reset here; the rise starts from wherever base.Show places the object,
        // since AnimShow reads the position after that.
        tm.localScale = Vector3.one;

        base.Show(position);
    }

    protected override IEnumerator AnimShow()
    {
        if (!End)
        {
            yield break;
        }

        End = false;

        float time = 0f;
        float duration = 0.5f;

        // The starting y is captured once. The text jumps about 50 units up on the first step and
        // eases toward 100 above the start.
        Vector3 pos = tm.localPosition;
        float y = pos.y;

        Color color = txt.color;
        color.a = 1f;
        txt.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            pos.y = y + Mathf.Lerp(50f, 100f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            tm.localPosition = pos;
            // Alpha falls linearly, for example to 0.5 at 0.25 s.
            color.a = 1f - time / duration;
            txt.color = color;
        }

        gameObject.SetActive(false);
        End = true;
    }
}
