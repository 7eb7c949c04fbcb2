using UnityEngine;
using UnityEngine.EventSystems;

public class DragThreshold : MonoBehaviour
{
	public EventSystem eventSystem;
	public int referenceDPI = 100;
	public float referencePixelDrag = 8f;

	private void Awake()
	{
		UpdatePixelDrag(Screen.dpi);
	}

	public void UpdatePixelDrag(float screenDpi)
	{
		float newDraggingValue = (screenDpi / referenceDPI) * referencePixelDrag;
		eventSystem.pixelDragThreshold = Mathf.RoundToInt(newDraggingValue);
	}
}
