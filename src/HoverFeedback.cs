/*
 * Enlarges an object slightly while a dragged object from World overlaps it, and fires
 * OnHoverStart and OnHoverEnd once per hover. Update detects overlap with a 0.5 box at the dragged
 * object's position. It then eases animationTime through World's first animation curve and smooths
 * the result into scaleByZ.scaleMultiplier.
 */
using UnityEngine;
using UnityEngine.Events;

public class HoverFeedback : MonoBehaviour {
    //MANAGES VISUAL FEEDBACK FOR HOVERING OVER OBJECTS
	public bool canScale = true;
	private float animationTime;
	private float smoothScale;
	private float scaleVelocity;
	public bool hovering = false;

	public ScaleByZ scaleByZ;
	private float startZScale;

	public bool hoveringTouch = false;
	public DorvaraTouch hoverTouch;

	public bool canHover = true;

	public UnityEvent OnHoverStart, OnHoverEnd;
	private bool eventTriggeredStart;
	private bool eventTriggeredEnd = true;

	void Awake()
	{
		// scaleByZ must be assigned before Awake, and its multiplier at this point is the base for
		// every later scale.
		startZScale = scaleByZ.scaleMultiplier;
		canHover = true;
	}

	void Update() {
		if (hoveringTouch && (hoverTouch.touch.phase == TouchPhase.Ended || hoverTouch.touch.phase == TouchPhase.Canceled)) {
			//IF IT CAN BE DRAGGED, CHECK FOR RELEASE
			hovering = false;
			hoveringTouch = false;
			
		}
		
		if (World.instance.isDraggingObject &&
			World.instance.draggingObject != null)
		{
            Vector3 pos = World.instance.draggingObject.transform.position;
            int id = gameObject.GetInstanceID();
            Collider2D[] overlaps = Physics2D.OverlapBoxAll(
				pos, Vector3.one *0.5f, 0);
            hovering = false;
			for (int i = 0; i < overlaps.Length; i++) {
				if (overlaps[i].gameObject.GetInstanceID()==id) {
					if (eventTriggeredStart == false) {
						if (OnHoverStart != null)
						{
							OnHoverStart.Invoke();
						}
						eventTriggeredStart = true;
						eventTriggeredEnd = false;
					}
					hovering = true;
                    // The final value is canHover, so a hover that is turned off still marks the
                    // start event as fired.
                    hovering = canHover;
					break;
				}
			}
		} else if (!hoveringTouch)
		{
			eventTriggeredStart = false;
			hovering = false;
		}
		// Clamping before the step keeps the ramp between 0 and 1, and at 4 per second a full grow
		// or shrink takes a quarter second.
		animationTime = Mathf.Clamp01(animationTime);
		float target = 0;
		if (hovering && canScale) {
			animationTime += Time.deltaTime*4.0f;
			target = World.instance.animationCurves[0].Evaluate(animationTime);
		} else {
			animationTime -= Time.deltaTime*4.0f;
			target = 1-World.instance.animationCurves[0].Evaluate(1-animationTime);
			// With canScale false the hover still goes on: the end event (and a new start) wait until it ends.
			if (!hovering && eventTriggeredEnd == false)
			{
				eventTriggeredStart = false;
				if (OnHoverEnd != null)
				{
					OnHoverEnd.Invoke();
				}
				eventTriggeredEnd = true;
			}
		}
		smoothScale = Mathf.SmoothDamp (smoothScale, target, ref scaleVelocity, 0.02f);
		// A curve value of 1 gives 110 percent of the base multiplier.
		scaleByZ.scaleMultiplier = startZScale*(1+smoothScale*0.1f);
    }
}
