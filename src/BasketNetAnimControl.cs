/*
 * Swings this net transform toward a helper transform's angle with SmoothDampAngle. Every
 * smoothTime seconds the helper's angle is reset to -(rotation + r), with r an integer from -2 to
 * 2, giving a small jitter. Direction instead points the helper's up axis against a given
 * direction, such as a ball's velocity.
 */
using UnityEngine;

public class BasketNetAnimControl : MonoBehaviour
{
    float smoothAngleVelocity = 0f;
    public float rotation = 5f;
    float finalRotation = 5f;
    public float smoothTime = 0.2f;
    float timer = 0;
    public Transform fakeTransf;
    public Vector2 dir;

    private void Start()
    {
        fakeTransf.localEulerAngles = new Vector3(0, 0, rotation);
    }
    public void Direction(Vector2 _dir)
    {
        fakeTransf.up = -(_dir * 3f);
    }

    private void Update()
    {
        transform.localEulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(transform.localEulerAngles.z , fakeTransf.localEulerAngles.z, ref smoothAngleVelocity, smoothTime));

        timer += Time.deltaTime;
        if (timer >= smoothTime)
        {
                finalRotation = -(rotation + UnityEngine.Random.Range(-2, 3));
                fakeTransf.localEulerAngles = new Vector3(0, 0, finalRotation);
                timer = 0;
        }
    }
}
