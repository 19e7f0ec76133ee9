/*
 * Heart effect placed at a random offset of up to 0.5 around the given position. It grows linearly
 * from 0.01 to full size over 0.5 s, then deactivates.
 */
using UnityEngine;
using System.Collections;

public class EffectHeart : EffectBase
{
    const float OFFSET = 0.5f;

    public override void Show(Vector3 position)
    {
        position += new Vector3(Random.Range(-OFFSET, OFFSET), Random.Range(-OFFSET, OFFSET), 0);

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

        while (time < duration)
        {
            // Scale is set before the wait, so the first frame shows 0.01 and the last value set
            // stays just under 1.
            tm.localScale = Vector3.one * Mathf.Lerp(0.01f, 1f, time / duration);

            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        gameObject.SetActive(false);
        End = true;
    }
}
