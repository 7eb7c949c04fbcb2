/*
 * Every frame sets the scroll view's vertical normalized position to the scrollbar value minus
 * half its handle size, and keeps the horizontal position at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollbarFix : MonoBehaviour {
    public ScrollRect scrollRect;
    public Scrollbar scrollbar;

    private void Update()
    {
        scrollRect.normalizedPosition = new Vector2(0, scrollbar.value - scrollbar.size/2f);
    }
}
