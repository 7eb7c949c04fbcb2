using UnityEngine;
using System;


/**CONTAINS INPUT AND PHYSICS HELPER CLASSES**/

public class DorvaraTouch {
    /**SINGLE TOUCH WITH ADDITIONAL REFERENCE COORDINATES**/

	public Touch touch;
	public Camera camSpace; //to convert from screen to world, etc

    public Vector3 pos;
    public Vector3 screenPos;

    public Vector3 startPos;

    public bool active; //if the touch is still occurring

	public TouchGesture gesture;
	public float startTime;

	private bool swipeTested;
	public Vector2 swipeDirection;
	public float swipeDistance;
	public float swipeDistanceThreshold = 0.2f;
	private Vector3 prevPos;
	private Vector3 currentPos;

	public DorvaraTouch(Touch _touch, Camera _camSpace)
	{
		/**ACCEPTS A NORMALLY CREATED UNITY TOUCH, 
		 * AND PROPERLY STORES IT**/
		touch = _touch;
		camSpace = _camSpace;
		active = true;
		updatePos ();
        startPos = pos;

		startTime = Time.time;
	}

	public DorvaraTouch(Vector2 _screenPos, Camera _camSpace)
	{
        //MAKE A TOUCH AT THE HAPPENING POS
        touch = new Touch();
        touch.position = _screenPos;
        
		camSpace = _camSpace;
		active = true;
		updatePos ();

        //OBTAIN WORLD POSITION
        startPos = camSpace.ScreenToWorldPoint( _screenPos);

        startTime = Time.time;
    }

	public void updatePos()
	{
        /**GETS BASED ON THE CAMERA SPACE GIVEN (CAN BE MANUALLY SET)**/
        /**BE SURE TO CALL THIS UPDATE METHOD TO ENSURE POSITIONS ARE SET**/
		if (camSpace != null)
		{
			pos = camSpace.ScreenToWorldPoint (touch.position);
			currentPos = screenPos = touch.position;

			if (startPos == Vector3.zero)
			{
				return;
			}
			if (!swipeTested && Time.time > (startTime + 0.05f))
			{
				swipeTested = true;
				//CHECK FOR A SWIPE FOR A SHORT TIME AFTER TOUCH STARTED
				//ACCOUNTS FOR THE TIME TOUCHES CAN BE LOST
				swipeDistance = Vector2.Distance(startPos, pos);
				if (swipeDistance >= swipeDistanceThreshold)
				{
					swipeDirection = prevPos-currentPos;
					swipeDirection.Normalize();
					gesture = TouchGesture.Swipe;
				}
			}
			prevPos = touch.position;
		}
    }
}
