using UnityEngine;
using UnityEngine.EventSystems;

public class DragThreshold : MonoBehaviour
{
	public EventSystem eventSystem;
	public int referenceDPI = 100;
	public float referencePixelDrag = 8f;

	private void Awake()
	{
		// Screen.dpi is 0 where the platform cannot tell it; the reference dpi stands in for it then.
		UpdatePixelDrag(Screen.dpi > 0 ? Screen.dpi : referenceDPI);
	}

	public void UpdatePixelDrag(float screenDpi)
	{
		eventSystem.pixelDragThreshold = Mathf.RoundToInt((screenDpi / referenceDPI) * referencePixelDrag);
	}
}
