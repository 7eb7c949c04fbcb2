/*
 * Each LateUpdate, resets an x scale of exactly -1 back to 1, undoing mirroring.
 */
using UnityEngine;

public class HatFlipFix : MonoBehaviour
{
    void LateUpdate()
    {
        if (transform.localScale.x == -1)
        {
            transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
        }
    }
}
