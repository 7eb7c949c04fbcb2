/*
 * Each frame sizes the image to the canvas height at the sprite's aspect ratio, then widens it to
 * the canvas width if it is narrower, so the canvas stays covered. A 2400×1080 canvas with a 2:1
 * sprite gives 2160 wide, widened to 2400.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundUI : MonoBehaviour
{
    public RectTransform rectTransform;
    public RectTransform canvasTransform;
    public Image img;

    private void Update()
    {
        rectTransform.sizeDelta = new Vector2(canvasTransform.sizeDelta.y * ((float)img.sprite.texture.width / img.sprite.texture.height), canvasTransform.sizeDelta.y);

        if (canvasTransform.sizeDelta.x > rectTransform.sizeDelta.x)
        {
            var canvasToRectOffset = canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x + canvasToRectOffset, rectTransform.sizeDelta.y);
        }
    }

}
