/*
 * Sizes the no-ads button: it shrinks the button on 4:3 screens at start, and ScaleButton widens
 * it to fit its text and keeps the icon just outside its left edge.
 */
using TMPro;
using UnityEngine;

public class NoAdsButtonScaler : MonoBehaviour
{
    public TextMeshProUGUI textMesh;
    public RectTransform parent;
    public RectTransform rect;
    public RectTransform icon;

    public float padding = 25;
    private float referenceWidth = 217;

    // Start is called before the first frame update
    void Start()
    {
        // The aspect is truncated to two decimals, so 4:3 (1.333...) gives 133/100, which matches
        // the 1.33f literal.
        float aspectRatio = (int)(Camera.main.aspect * 100) / 100f;

        //4:3 aspect ratio
        if(aspectRatio == 1.33f)
        {
            parent.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        if (Purchaser.instance.IAPInitialized())
        {
            World.instance.SetNoAdsPrice();
        }
    }

    
    public void ScaleButton()
    {

        // With reference width 217 and icon x -130, this gives 21.5; text 250 wide plus 25 padding
        // makes the width 275 and icon x -(137.5+21.5) = -159. Narrower text keeps the current
        // width.
        float iconDistFromMiddle = Mathf.Abs(referenceWidth / 2 - Mathf.Abs(icon.anchoredPosition.x));
        textMesh.ForceMeshUpdate();
        if (textMesh.textBounds.size.x + padding >= referenceWidth)
        {
            rect.sizeDelta = new Vector2(textMesh.textBounds.size.x + padding, rect.sizeDelta.y);
        }

        icon.anchoredPosition = new Vector2(-(rect.sizeDelta.x / 2 + iconDistFromMiddle), icon.anchoredPosition.y);
    }
}
