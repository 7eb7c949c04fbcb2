/*
 * Counts timer down each frame and destroys its GameObject at zero.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    public float timer = 1.0f;

	void Update ()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f)
            Destroy(gameObject);
	}
}
