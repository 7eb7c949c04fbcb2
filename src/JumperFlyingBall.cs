/*
 * Grows the object from zero to full scale, easing in over roughly smoothTime seconds.
 */
using UnityEngine;

public class JumperFlyingBall : MonoBehaviour
{
    public float smoothTime = 0.1f;
    float scaleVel;
    float scale;

    private void Awake()
    {
        transform.localScale = Vector3.zero;
    }

    private void Update()
    {
        scale = Mathf.SmoothDamp(scale, 1, ref scaleVel, smoothTime);
        transform.localScale = new Vector3(scale, scale, scale);        
    }
}
