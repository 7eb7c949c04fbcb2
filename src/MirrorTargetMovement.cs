/*
 * In edit and play mode, moves this object by weight times each change in the target's position,
 * so -1 mirrors the target, 0 ignores it and 1 follows it.
 */
using UnityEngine;
 
[ExecuteInEditMode]
public class MirrorTargetMovement : MonoBehaviour
{
    [Range(-1, 1)]
    public float weight;
    public Transform target;
 
    private Vector3 m_lastTargetPosition;
 
    /// <summary>
    /// Re-sampling here keeps inspector edits from counting as movement.
    /// </summary>
    private void OnValidate()
    {
        if (target)
            m_lastTargetPosition = target.position;
    }
 
    private void Start()
    {
        OnValidate();
    }
 
    private void LateUpdate()
    {
        if (target)
        {
            Vector3 delta = target.position - m_lastTargetPosition;
            if (delta.magnitude > 0)
            {
                transform.position += delta * weight;
                m_lastTargetPosition = target.position;
				Debug.Log (target.position);
				Debug.Log (delta);
            }
        }
    }
}
