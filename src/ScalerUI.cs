/*
 * Scales the object up by the share of canvas width that rectTransform leaves uncovered: a canvas
 * 1000 wide with a rect 800 wide gives 1.2, recomputed every frame.
 */
using UnityEngine;

public class ScalerUI : MonoBehaviour
{
    public RectTransform canvasTransform;
    public RectTransform rectTransform;

    private void Awake()
    {
        transform.localScale = Vector3.one * (1f + (canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x) / canvasTransform.sizeDelta.x);
    }

    void Update()
    {
        transform.localScale = Vector3.one * (1f + (canvasTransform.sizeDelta.x - rectTransform.sizeDelta.x) / canvasTransform.sizeDelta.x);
    }
}
