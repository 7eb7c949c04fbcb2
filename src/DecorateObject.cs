/*
 * Drags an object across the floor after OnTouch. Vertical pointer movement on screen becomes
 * depth, and the object follows the pointer's offset from where the drag began. The drag ends when
 * the stored touch reaches its Ended phase.
 */
using UnityEngine;

public class DecorateObject : MonoBehaviour
{
    bool dragging;
    DorvaraTouch touch;
    Vector3 startMousePos;
    Vector3 startPos;

    public Transform originalTransform;

    void Update()
    {
        if (dragging)
        {
            Vector3 mousePos;

            mousePos = World.instance.gameCamera.ScreenToWorldPoint(Input.mousePosition);
            // Screen-up maps to floor depth: world y moves into z and y is cleared, the same
            // conversion OnTouch uses.
            mousePos.z = mousePos.y;
            mousePos.y = 0;

            Vector3 nextPos = startPos + (mousePos - startMousePos);
            nextPos.x = Mathf.Clamp(nextPos.x, -World.instance.roomWidthLeft, World.instance.roomWidthRight);
            // Example: a start z of 1.0 with the pointer moved up by 2.5 gives 3.5, which is
            // clamped to 2.8. The y value is then recomputed from that z.
            nextPos.z = Mathf.Clamp(nextPos.z, 0.4f, 2.8f);
            nextPos.y = World.instance.GetYFromZ(nextPos.z); // get y constrained y position

            transform.position = nextPos;

            if (touch.touch.phase == TouchPhase.Ended)
                dragging = false;
        }
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        dragging = true;
        touch = _touch;
        startPos = transform.position;
        startMousePos = World.instance.gameCamera.ScreenToWorldPoint(Input.mousePosition);
        startMousePos.z = startMousePos.y;
        startMousePos.y = 0;
    }
}
