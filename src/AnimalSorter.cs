/*
 * Sets a renderer's sorting order from its world y each frame, so lower objects draw in front; the
 * mesh renderer takes precedence over the sprite renderer.
 */
using UnityEngine;

public class AnimalSorter : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public SpriteRenderer spriteRenderer;

    void Update()
    {
        if (meshRenderer)
        {
            // Example: a y of 0 remaps 8 to 50.5, which truncates to 50, so the order is 50; a y
            // of -8 gives 99.
            meshRenderer.sortingOrder = 100 - (int)Remap(transform.position.y + 8f, 0f, 16f, 1, 100);
        }
        else if (spriteRenderer)
        {
            spriteRenderer.sortingOrder = 100 - (int)Remap(transform.position.y + 8f, 0f, 16f, 1, 100);
        }
    }

    public float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
