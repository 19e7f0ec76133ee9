/*
 * Base for attack behaviours on a Girl object: Awake caches the Girl, Init stores the completion
 * callback, and subclasses override Gone and Attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseAttack : MonoBehaviour
{
    public delegate void OnGone(bool success);

    protected Girl girl;
    protected OnGone onGone;

    protected virtual void Awake()
    {
        girl = GetComponent<Girl>();
    }

    public virtual void Init(OnGone callback)
    {
        onGone = callback;
    }

    public virtual void Gone(bool success)
    {

    }

    public virtual void Attack()
    {

    }
}
