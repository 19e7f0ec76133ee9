/*
 * Floating damage number. Show moves it by a random offset of up to 0.5 in x and y and writes the
 * current attack point. It then runs a 0.3 s pop that swells and fades the text before
 * deactivating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectDamage : EffectBase
{
    const float OFFSET = 0.5f;

    private Text txtDamage;

    public float duration;

    protected override void Awake()
    {
        base.Awake();

        txtDamage = GetComponent<Text>();
    }

    public double Damage
    {
        set
        {
            txtDamage.text = Utils.ToMetricPrefixString(value);
        }
    }

    public override void Show(Vector3 position)
    {
        position += new Vector3(Random.Range(-OFFSET, OFFSET), Random.Range(-OFFSET, OFFSET), 0);

        // The text is taken from AppData.AttackPoint on every Show, replacing anything set earlier
        // through Damage.
        txtDamage.text = Utils.ToMetricPrefixString(AppData.AttackPoint);
        tm.localScale = Vector3.one;

        duration = 0.3f;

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

        Color color = txtDamage.color;
        color.a = 1f;
        txtDamage.color = color;

        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;

            // sin(t/d·π) peaks at half the duration, so scale goes from 1 to 1.5 at 0.15 s and
            // back to 1. Alpha drops linearly to 0.
            tm.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.Sin(time / duration * Mathf.PI));
            color.a = 1f - time / duration;
            txtDamage.color = color;
        }

        gameObject.SetActive(false);
        End = true;
    }
}
