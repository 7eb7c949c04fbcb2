/*
 * One signature mark with a color and a local position. FillData copies both from a
 * SpriteRenderer, and Init applies them back to that SpriteRenderer or, if there is none, to a UI
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignatureData : MonoBehaviour
{
    public Color signatureColor = Color.black;
    public Vector3 localPos;

    private SpriteRenderer spriteRenderer;
    private Image image;

    public void Init()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (!spriteRenderer)
        {
            image = GetComponent<Image>();
            image.color = signatureColor;
            // UI positions are the sprite-space localPos multiplied by 124.
            GetComponent<RectTransform>().localPosition = localPos * 124;
        }
        else
        {
            spriteRenderer.color = signatureColor;
            transform.localPosition = localPos;
        }
    }

    public void FillData()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            localPos = transform.localPosition;
            signatureColor = GetComponent<SpriteRenderer>().color;
        }
    }
}
