/*
 * On its first Update only, sets this RectTransform's height to the span of the children's
 * anchored y positions, with 0 counted in both bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasContainerResize : MonoBehaviour
{
    bool _updated;
    public Transform contentTransform;

    private void Update()
    {
        if (_updated == false)
        {
            RectTransform rectTransform = (RectTransform)transform;

            float yMin = 0;
            float yMax = 0;

            foreach (RectTransform child in contentTransform)
            {
                print("child.anchoredPosition.y " + child.anchoredPosition.y);

                // Children at y -40, -120 and -200 give yMin -200 and yMax 0, so the height
                // becomes 200.
                yMin = Mathf.Min(yMin, child.anchoredPosition.y);
                yMax = Mathf.Max(yMax, child.anchoredPosition.y);
            }

            float finalSize = yMax - yMin;
            print("finalSize " + finalSize + " yMin " + yMin + " yMax " + yMax);
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, finalSize);
            _updated = true;
        }
    }
}
