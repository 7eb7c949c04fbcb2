/*
 * Base for effects that run doEffect once on Start and reset when destroyed.
 */
using UnityEngine;

public abstract class BaseRecycleAbleEffect : MonoBehaviour
{
    private void Start()
    {
        doEffect();
    }

    protected virtual void doEffect()
    {
    }

    private void OnDestroy()
    {
        reset();
    }

    public virtual void reset()
    {
    }
}
