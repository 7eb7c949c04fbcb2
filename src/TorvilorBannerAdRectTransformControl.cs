/*
 * Slides a UI element out of the way of the banner ad. Top-anchored elements move down while a
 * visible ad was last placed at the top, and bottom-anchored ones move up while a visible ad was
 * last placed elsewhere. Awake records the starting anchored position. Each Update then steps
 * toward the target at a speed that covers the full ad height in 0.2 seconds, clamping so the
 * element never overshoots.
 */
using UnityEngine;

public class TorvilorBannerAdRectTransformControl : MonoBehaviour
{
    public enum AnchorType
    {
        Top = 0,
        Bottom = 1,
    }

    /// <summary>
    /// Starting anchored position captured in Awake. Its x value is reapplied on every move, so
    /// horizontal changes made elsewhere are overwritten.
    /// </summary>
    public Vector3 m_oldPos = Vector3.zero;
    public AnchorType m_anchorType;
    protected RectTransform m_rectTransform;

    void Awake()
    {
        m_rectTransform = this.GetComponent<RectTransform>();
        m_oldPos = m_rectTransform.anchoredPosition;
    }

    void Update()
    {
        bool isReallyVisible = Common.IsAdsReallyVisible();
        Vector2 size = Common.GetAdsRealSize();
        bool isShowTopAdsLastTime = Common.GetAdsLastPos() == Common.AdsPosition.Top;
        float durationTimeForAdjust = 0.2f;
        // Speed is the ad height over 0.2 s. A 100-unit ad gives 500 units per second, about 8.3
        // units per frame at 60 fps, so the move takes about 12 frames.
        float frameMoveLength = (size.y / durationTimeForAdjust) * Time.deltaTime;
        Vector2 posY = m_rectTransform.anchoredPosition;
        if (m_anchorType == AnchorType.Top)
        {
            float changToPosY = m_oldPos.y - size.y;
            // Any state other than a visible top ad sends the element back to its starting y.
            if (!isShowTopAdsLastTime || !isReallyVisible)
            {
                changToPosY = m_oldPos.y;
            }
            if (posY.y != changToPosY)
            {
                if (posY.y > changToPosY)
                {
                    //加载顶部广告
                    float pos = posY.y - frameMoveLength;
                    if (pos < changToPosY)
                    {
                        pos = changToPosY;
                    }
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, pos);
                }
                else if (posY.y < changToPosY)
                {
                    //取消顶部广告
                    float pos = posY.y + frameMoveLength;
                    if (pos > changToPosY)
                    {
                        pos = changToPosY;
                    }
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, pos);
                }
            }
        }
        else
        {
            float changToPosY = m_oldPos.y + size.y;
            // Mirrors the top case: the bottom element lifts only while the ad is visible and was
            // not last placed at the top.
            if (isShowTopAdsLastTime || !isReallyVisible)
            {
                changToPosY = m_oldPos.y;
            }
            if (posY.y != changToPosY)
            {
                if (posY.y > changToPosY)
                {
                    //取消底部广告
                    float pos = posY.y - frameMoveLength;
                    if (pos < changToPosY)
                    {
                        pos = changToPosY;
                    }
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, pos);
                }
                else if (posY.y < changToPosY)
                {
                    //加载底部广告
                    float pos = posY.y + frameMoveLength;
                    if (pos > changToPosY)
                    {
                        pos = changToPosY;
                    }
                    m_rectTransform.anchoredPosition = new Vector2(m_oldPos.x, pos);
                }
            }
        }
    }

}
