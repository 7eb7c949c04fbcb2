/*
 * Registers the decoration with the world, then destroys it at start if x plus or minus width
 * crosses either room edge. Example: width 4 at x 7 with a right edge of 10 reaches 11, so it is
 * destroyed.
 */
using UnityEngine;

public class Decoration : MonoBehaviour
{
    public float width = 4f;

    void Start()
    {
        World.instance.decorations.Add(this);
        Init();
    }

    public void Init()
    {
        if (transform.position.x + width > World.instance.roomWidthRight)
        {
            Destroy(gameObject);
        }

        if (transform.position.x - width < -World.instance.roomWidthLeft)
        {
            Destroy(gameObject);
        }
    }
}
