/*
 * Moves an enemy left at moveSpeed while its height swings on a sine wave, and destroys it when it
 * collides with an object tagged "Projectile".
 */
using UnityEngine;

public class SpaceEnemy : MonoBehaviour
{
    private float startY, timer;
    public float moveSpeed, yFreq, yAmplitude;

    private void Awake()
    {
        startY = transform.position.y;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        Vector3 pos = transform.position;
        pos.x -= Time.deltaTime * moveSpeed;
        // The wave is shifted down by half the amplitude, so with yAmplitude 2 the height ranges
        // from startY - 3 to startY + 1; startY is the spawn height captured in Awake.
        pos.y = startY + Mathf.Sin(timer * yFreq) * yAmplitude - (yAmplitude / 2);
        transform.position = pos;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Projectile"))
            Destroy(gameObject);
    }
}
