/*
 * Makes a palette button a color picker: a click sets the controller's draw color and moves the
 * shared paletteMark onto this button, and the entry with index 7 gets the mark at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoringPalette : MonoBehaviour
{
    public UnityEngine.UI.Button btn;
    public Color color;

    public int index;

    void Start()
    {
        btn.onClick.AddListener(() => {
            ColoringController.instance.drawColor = color;
            ColoringController.instance.paletteMark.SetParent(transform);
            ColoringController.instance.paletteMark.localPosition = Vector3.zero;
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        });

        if (index == 7)
        {
            ColoringController.instance.paletteMark.SetParent(transform);
            ColoringController.instance.paletteMark.localPosition = Vector3.zero;
        }

        // Tints derive from the color: pressed is 90%, disabled 80% and highlighted 110% of it.
        ColorBlock col = btn.colors;
        col.normalColor = color;
        col.selectedColor = color;
        col.disabledColor = color * 0.8f;
        col.highlightedColor = color * 1.1f;
        col.pressedColor = color * 0.9f;
        btn.colors = col;

    }
}
