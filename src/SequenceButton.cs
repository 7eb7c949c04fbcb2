/*
 * Keeps a tap target under its animal. It shows only while the controller waits for input, pulses
 * in size, and lights its pressed sprite when its index was the last one tapped.
 */
using UnityEngine;

public class SequenceButton : MonoBehaviour
{
    public Transform animal;
    public int index;

    public SpriteRenderer rend;
    public SpriteRenderer pressedRend;

    /// <summary>
    /// When set, Update returns at once, so this object is never moved, scaled or shown and hidden
    /// by this script.
    /// </summary>
    public bool isAnimal = false;

    private void Update()
    {
        if(isAnimal)
        {
            return;
        }

        transform.position = new Vector3(animal.position.x, -1.5f, 0.0f);
        rend.enabled = SequenceController.instance.state == SequenceState.WaitingForInput;

        // The sine argument is pi times the elapsed seconds, so the scale swings between 0.8 and
        // 1.2 once every two seconds.
        transform.localScale = Vector3.one * (1.0f + Mathf.Sin(Time.time * 90.0f * Mathf.Deg2Rad * 2.0f) * 0.2f);

        pressedRend.enabled = (rend.enabled && SequenceController.instance.pressedIndex == index);
    }
}
