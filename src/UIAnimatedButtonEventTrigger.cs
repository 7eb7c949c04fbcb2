using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIAnimatedButtonEventTrigger : EventTrigger {

	// Button has been pressed
	public override void OnPointerClick (PointerEventData eventData)
	{
        // If it has Button component - press the component button
		base.OnPointerClick (eventData);
		UnityEngine.UI.Button button = transform.parent.GetComponent<UnityEngine.UI.Button>();
		if (button != null && button.IsInteractable()) button.onClick.Invoke();
        // If it has Toggle component - toggle switch
        Toggle toggle = transform.parent.GetComponent<Toggle>();
        if (toggle != null && toggle.IsInteractable()) toggle.isOn = !toggle.isOn;
    }

	// Play down animation
	public override void OnPointerDown (PointerEventData eventData)
	{
        // If it has Animated Button, find it and play down animation
		base.OnPointerDown (eventData);
        if (transform.parent.GetComponent<UIAnimatedButton>())
        {
            transform.parent.GetComponent<UIAnimatedButton>().ClickEvent();
        }

    }

    // Play up
    public override void OnPointerUp (PointerEventData eventData)
	{
       // If it has Animated Button, find it and play release animation
		base.OnPointerUp (eventData);
        if (transform.parent.GetComponent<UIAnimatedButton>())
        {
            transform.parent.GetComponent<UIAnimatedButton>().ReleaseEvent();
        }
      
    }

    // Mouse over button
    public override void OnPointerEnter (PointerEventData eventData)
	{
		base.OnPointerEnter (eventData);
	}

    // Mouse not over button
    public override void OnPointerExit (PointerEventData eventData)
	{
		base.OnPointerExit (eventData);
	}
}
