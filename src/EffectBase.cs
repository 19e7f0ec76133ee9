/*
 * Base for short visual effects: Show places and activates the object and starts AnimShow, which
 * subclasses override to animate and then deactivate it. End tells whether an animation is idle.
 * Info describes a pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectBase : MonoBehaviour
{
    [System.Serializable]
    public class Info
    {
        public string name;
        public string prefab;
        public Transform parent;
        public List<EffectBase> pool;
        public int current;
        public int prewarm;
    }

    protected Transform tm;

    private bool end = true;

    public bool End { get { return end; } protected set { end = value; } }

    public Vector3 Position { get { return tm.position; } set { tm.position = value; } }

    protected virtual void Awake()
    {
        tm = transform;
    }

    public virtual void Show(Vector3 position)
    {
        tm.position = position;
        gameObject.SetActive(true);

        // End is set true before the coroutine starts, so the guard at the top of a subclass
        // AnimShow lets the new run through.
        End = true;

        StartCoroutine(AnimShow());
    }

    protected virtual IEnumerator AnimShow()
    {
        yield break;
    }
}
