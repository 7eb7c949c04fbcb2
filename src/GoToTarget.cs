/*
 * Moves its object toward a target Transform each LateUpdate after an optional delay, using either
 * SmoothDamp or a fixed-fraction Lerp. Init resets the delay, completion and screen-space mode and
 * disables the component, so Enable must be called afterwards. When within distanceThreshold, it
 * marks itself completed, optionally snaps and invokes action once.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Component that moves an ellement to a target
/// </summary>
public class GoToTarget : MonoBehaviour
{
    public GoToType goToType;
    public float smoothTime = .3f;
    public float distanceThreshold = .01f;
    public bool snapToPosOnComplete = true;
    public Transform target;
    public bool completed;
    private Vector3 velocity;
    private Vector3 initialPos;
    private float delay;
    public UnityEvent action;
    private bool targetToScreenSpace;

    public void Enable()
    {
        enabled = true;
    }

    public void Disable()
    {
        enabled = false;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void Init(Transform _target, float _delay = 0, bool _targetToScreenSpace = false)
    {
        delay = _delay;
        completed = false;

        // The delay counts down only while the component is enabled, because LateUpdate does not
        // run when it is disabled.
        enabled = false;
        targetToScreenSpace = _targetToScreenSpace;

        SetTarget(_target);
    }

    /// <summary>
    /// Clear everything
    /// </summary>
    public void Clear()
    {
        target = null;
        completed = false;
        enabled = false;
    }

    /// <summary>
    /// Destroys component game object
    /// </summary>
    public void DestroyGO()
    {
        Destroy(gameObject);
    }

    private void LateUpdate()
    {
        if (target == null) { return; } //If we don't have a target, we can't move to target

        if (delay <= 0)
        {
            if (!completed)
            {
                Vector3 targetPos = target.position;
                if (targetToScreenSpace)
                {
                    // Converts the target to screen coordinates for objects placed in screen
                    // space.
                    targetPos = Camera.main.WorldToScreenPoint(targetPos);
                }

                switch (goToType)
                {
                    case GoToType.SMOOTH_DAMP:
                        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);
                        break;
                    case GoToType.LERP:
                        // Here smoothTime is a per-frame fraction: 0.3 closes 30% of the remaining
                        // gap each frame.
                        transform.position = Vector3.Lerp(transform.position, targetPos, smoothTime);
                        break;
                }

                // Squared distance is compared, so the default 0.01 means within 0.1 units.
                if ((targetPos - transform.position).sqrMagnitude < distanceThreshold) //Are we close enough?
                {
                    completed = true;
                    if (snapToPosOnComplete) { transform.position = targetPos; }

                    if (action != null)
                    {
                        action.Invoke();
                    }

                }
            }
        }
        else { delay -= Time.deltaTime; }

    }
}
