/*
 * Keeps a shadow under a target. Its x and z follow the target, its y is the ground height for the
 * target's depth plus offset, and it sits 0.01 further in z. Awake takes the parent as the default
 * target before Start moves the shadow under the shared shadowParent, keeping its world position.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    public float offset;
    public Transform target;
    public SpriteRenderer sprite;

    bool spriteExists = false;

    void Awake()
    {
        if (target == null)
        {
            target = transform.parent;
        }

        sprite = GetComponent<SpriteRenderer>();
        spriteExists = (sprite != null);
    }

    void Start()
    {
        transform.SetParent(World.instance.shadowParent, true);
    }

    void Update()
    {
        // When the target is gone, a shadow with a sprite is hidden; one without a sprite destroys
        // itself.
        if (target == null)
        {
            if (sprite)
            {
                sprite.enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }

            return;
        }

        if (spriteExists)
        {
            // Mirrors the target's active state and writes the renderer only when the state
            // changes.
            if (target.gameObject.activeInHierarchy != sprite.enabled)
            {
                sprite.enabled = target.gameObject.activeInHierarchy;
            }
        }

        Vector3 pos = target.position;
        pos.y = World.instance.GetYFromZ(pos.z) + offset;
        pos.z += 0.01f;

        transform.position = pos;
    }
}
