/*
 * Each frame, moves this element down by the banner ad's height while a visible ad was last placed
 * away from the bottom; otherwise it restores the position saved in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalMessageAdapt : MonoBehaviour
{
    RectTransform rectTransform;
    Vector2 anchorPos;

    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        anchorPos = rectTransform.anchoredPosition;
    }

    void Start()
    {

    }

    void Update()
    {
        Vector2 adSize = Common.GetAdsRealSize();
        if (adSize.y == 0 || Common.s_lastAdPos == Common.AdsPosition.Bottom || !Common.IsAdsReallyVisible())
        {
            rectTransform.anchoredPosition = anchorPos;
        }
        else
        {
            CanvasScaler canvasScaler = gameObject.GetComponentInParent<CanvasScaler>();
            // Converts the ad height from screen pixels to canvas reference units: 150 px on a
            // 1920 px screen with a 1334 reference height gives about 104.
            float height = (adSize.y / Screen.height) * canvasScaler.referenceResolution.y;
            rectTransform.anchoredPosition = anchorPos - new Vector2(0, height);
        }
    }
}
