/*
 * Moves a projectile along its own right axis at moveSpeed units per second; SpaceController
 * spawns it unrotated, so it travels toward +x.
 */
using UnityEngine;

public class SpaceProjectile : MonoBehaviour
{
    public float moveSpeed = 2;
    void Update()
    {
        transform.position += transform.right * (Time.deltaTime * moveSpeed);
    }
}
