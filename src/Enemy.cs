/*
 * Moves one opposing animal according to its type. Horizontal and vertical enemies travel on
 * iTween moves. Follower and sine enemies are stepped in FixedUpdate once the camera's right edge
 * comes near. Every moving type raycasts ahead for obstacles and plays a jump with a speed boost,
 * which the onJumpDone callback undoes. Touching the ball during play ends the game; if the ball
 * is free, the enemy takes it as a child and carries it with raised sorting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
public class Enemy : MonoBehaviour, IPositioner
{
    /// <summary>
    /// Set in the inspector; SetUpHorizontal overwrites it with Horizontal.
    /// </summary>
    public FootballEnemyType type;

    [HideInInspector]
    public Transform ballTarget;

    [Header("Parameters for sine enemy")]
    [Space(5)]
    public float speed = 5f;
    /// <summary>
    /// Frequency scales x inside the sine, and amplitude scales its output in world units.
    /// </summary>
    public float frequency = 0.5f;
    public float amplitude = 3f;

    [Header("Parameters for vertical enemy")]
    [Space(5)]
    public float verticalSpeed = 3f;
    /// <summary>
    /// Distance above the start position that the vertical ping-pong tween reaches.
    /// </summary>
    public float verticalAmplitude = 7;
    public iTween.EaseType easeType = iTween.EaseType.easeInOutSine;

    [Header("Parameters for follower enemy")]
    public float followerSpeed = 4f;

    protected float activationOffset = 2f; // Distance checking for left side will be added so enemies won't go crazy instantly
    /// <summary>
    /// Seconds between retargets in CheckForDirection.
    /// </summary>
    float directionCheckInterval = 0.3f;
    /// <summary>
    /// Followers aim this far below the ball instead of at its centre.
    /// </summary>
    float follwerOffset = -0.75f;
    /// <summary>
    /// A moving ball closer than this plays the approach sound once per approach.
    /// </summary>
    float ballDistanceThreshold = 2.5f;
    bool canPlaySound = true;

    SpineAnimationsController controller;

    public AnimalSorter sorter;
    public GnomeAnimationsList animationsList;

    Vector3 targetPos;
    /// <summary>
    /// Speed for tweens and follower steps; jumps raise it and onJumpDone restores it.
    /// </summary>
    float moveSpeed;
    /// <summary>
    /// Facing, used to pick the right or left jump and run animations.
    /// </summary>
    bool right = false;
    /// <summary>
    /// Spawn position with z forced to 90, used by ReturnToStartPos.
    /// </summary>
    Vector3 startPosition;
    bool takenBall;

    RaycastHit2D[] rayCollisions;
    /// <summary>
    /// Speeds are multiplied by this during a jump; for example, 4 becomes 6.
    /// </summary>
    float jumpSpeedMultiplier = 1.5f;

    Vector3 startPos;
    Vector3 lastPos;

    /// <summary>
    /// Shifts the sine by phase times pi, so the range from -1 to 1 spans a full period of offset.
    /// </summary>
    [Range(-1f, 1f)]
    public float phase;

    float xDiff;

    bool jumpAnimInProgress;

    float distToBall;

    /// <summary>
    /// Built in Start to restore the speeds after a jump animation finishes.
    /// </summary>
    Spine.AnimationState.TrackEntryDelegate onJumpDone;

    void Start()
    {
        SetZPosition();

        if (controller == null)
        {
            // Built lazily because SetUpHorizontal may already have created the controller.
            controller = animationsList.Init();
        }

        switch (type)
        {
            case FootballEnemyType.Follower:
                SetUpFollower();
                break;
            case FootballEnemyType.Vertical:
                SetUpVertical();
                break;
            case FootballEnemyType.Sine:
                // lastPos at zero tells SineMovement that its next call is the first step.
                controller.AddToPlaySequence(animationsList.RunLeft);
                startPos = transform.position;
                lastPos = Vector3.zero;
                xDiff = 0f;
                break;
        }

        startPosition = new Vector3(transform.position.x, transform.position.y, 90);

        float _oldSpeed = moveSpeed;
        float _oldSineSpeed = speed;
        // Restores the speeds captured just above, so a speed set after Start, such as by
        // SetUpHorizontal from TakeBall, is replaced by this value when a jump ends. The handler
        // unsubscribes itself, so each jump attaches it once.
        onJumpDone = (Spine.TrackEntry a) =>
        {
            moveSpeed = _oldSpeed;
            speed = _oldSineSpeed;
            jumpAnimInProgress = false;
            controller.skeletonAnimation.AnimationState.Complete -= onJumpDone;
        };

    }

    public Vector3 GetStartPos()
    {
        return startPosition;
    }

    public void ReturnToStartPos()
	{
        transform.position = startPosition;
        takenBall = false;
    }

    public void SetUpHorizontal(float _speed)
    {
        if (controller == null)
        {
            controller = animationsList.Init();
        }

        controller.PlayAni(animationsList.RunLeft);

        type = FootballEnemyType.Horizontal;
        // Runs to x = -10 at the same height; the tween's oncomplete then calls Destroy by name.
        targetPos = new Vector3(-10, transform.position.y, transform.position.z);

        if (_speed == 0)
        {
            // Integer Random.Range excludes its maximum, so a zero speed yields 3 to 8.
            moveSpeed = Random.Range(3, 9);
        }
        else
        {
            moveSpeed = _speed;
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "speed", moveSpeed, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "Destroy"));
    }

    public void SetUpVertical()
    {
        targetPos = new Vector3(transform.position.x, transform.position.y + verticalAmplitude, transform.position.z);
        moveSpeed = verticalSpeed;
        // pingPong keeps the enemy looping between its start and verticalAmplitude above it for as
        // long as it exists.
        iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "speed", moveSpeed, "easetype", easeType, "looptype", iTween.LoopType.pingPong));
        controller.AddToPlaySequence(animationsList.RunLeft);
    }

    public void SetUpFollower()
	{
        // Initial target; CheckForDirection refreshes it every directionCheckInterval.
        targetPos = Ball.instance.transform.position + new Vector3(0, follwerOffset, 0);
        moveSpeed = followerSpeed;
        StartCoroutine(CheckForDirection());

        // Angles come back between 0 and 180, so below 90 faces right and 90 or more faces left; a
        // ball straight above gives 90 and faces left.
        float angle = GetAngleToBall();

        if ((angle >= 0 && angle < 90) ||
            (angle >= 270 && angle < 360))
        {
            right = true;
            controller.PlayAni(animationsList.RunRight);
        }
        else if (angle >= 90 && angle < 270)
        {
            right = false;
            controller.PlayAni(animationsList.RunLeft);
        }
    }

    public void TakeBall()
    {
		SoundController.instance.PlaySound(Sounds.FootballBallTaken);

		takenBall = true;
        FootballController.instance.canControl = false;
        // Parenting makes the ball ride with the enemy, and SetBallAsTaken then tweens it in local
        // space to ballTarget.
        Ball.instance.transform.parent = transform;
		// Only the ball's move tween is stopped; other tweens on it keep running.
		iTween.Stop(Ball.instance.gameObject, "move");
        iTween.Stop(Camera.main.gameObject);
        Ball.instance.trail.enabled = false;
        Ball.instance.SetBallAsTaken(ballTarget.localPosition);

        if (type == FootballEnemyType.Follower)
		{
            // Stopping coroutines ends CheckForDirection so the follower no longer retargets; it
            // then leaves to the left as a horizontal enemy at speed 5.
            StopAllCoroutines();
            SetUpHorizontal(5f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Ball" && FootballController.instance.gameState == FootballGameState.Playing)
		{
            // The game ends on any ball contact during play, before the take check, so contact
            // with a ball another enemy already holds still ends it.
            FootballController.instance.EndGame(false);

            if (!Ball.instance.taken)
            {
                TakeBall();
            }
        }
    }

	private void FixedUpdate()
	{
        // canPlaySound re-arms only after the ball leaves the threshold or stops moving, so each
        // approach plays the clip once.
        distToBall = Vector3.Distance(transform.position, Ball.instance.transform.position);

        if (distToBall < ballDistanceThreshold && Ball.instance.isMoving)
        {
            if(canPlaySound)
            {
                canPlaySound = false;
                SoundController.instance.PlaySound(SoundController.instance.sounds[(int)Sounds.FootballBallApproach].clips);
            }
        }
		else
		{
            canPlaySound = true;
		}

		// Runs every physics step so the ball tracks the mesh order as the enemy moves; a mesh
		// order of 40 gives 44 for the main sprite, -6 for the glare and -56 for the shadow.
		if (takenBall)
        {
            // Sorting order for animal with ball must be higher so it will look good - for some reason
            Ball.instance.UpdateSorting(sorter.meshRenderer.sortingOrder + 4);
        }

        switch (type)
        {
            case FootballEnemyType.Follower:
                // Activation starts when the camera's right edge nears the enemy: with the camera
                // at x = 0 and a half width of 10, any enemy below x = 12 moves.
                if(FootballCamera.instance.cam.transform.position.x + FootballCamera.instance.GetCamHalfWidth() > transform.position.x - activationOffset)
				{
                    float delta = moveSpeed * Time.deltaTime;

                    // Once the ball is taken or play is over, the follower turns and runs toward x
                    // = -20.
                    if (Ball.instance.taken || FootballController.instance.gameState != FootballGameState.Playing)
                    {
                        targetPos = new Vector3(-20, transform.position.y, transform.position.z);
                        CheckForJump();
                        transform.position = Vector3.MoveTowards(transform.position, targetPos, delta);
                    }
                    else
                    {
                        CheckForJump();
                        transform.position = Vector3.MoveTowards(transform.position, targetPos, delta);
                    }

                    // Removed once it falls more than a full camera width behind the camera
                    // centre.
                    if (Camera.main.transform.position.x - transform.position.x > FootballCamera.instance.GetCamWidth())
                    {
                        Destroy();
                        break;
                    }
                }
                
                break;

            case FootballEnemyType.Sine:
                if (FootballCamera.instance.cam.transform.position.x + FootballCamera.instance.GetCamHalfWidth() > transform.position.x - activationOffset)
				{
                    // Sine enemies probe a fixed point 0.7 to their left instead of a target.
                    CheckForJump(new Vector2(transform.position.x - 0.7f, transform.position.y));
                    SineMovement();

                    // A sine enemy that passes left of x = -20 is removed.
                    if (transform.position.x < -20)
                    {
                        Destroy();
                        break;
                    }
                }

                break;

            case FootballEnemyType.Horizontal:
                // iTween moves horizontal enemies, so only the jump check runs here.
                CheckForJump();
                break;

            case FootballEnemyType.Vertical:
                // Do nothing (All motion handeled by iTwine)
                break;
        }
    }

    /// <summary>
    /// Advances along a sine curve at a steady path speed. It finds the next ideal point from
    /// xDiff, then moves speed times deltaTime toward it from lastPos, so steep parts of the curve
    /// are not crossed faster. lastPos and xDiff are relative to the spawn point, and the transform
    /// moves by the same step.
    /// </summary>
    void SineMovement()
    {
        Vector3 newPos = Vector3.zero;
        newPos.x = xDiff - speed * Time.deltaTime;
        newPos.y = Mathf.Sin(newPos.x * frequency + phase * Mathf.PI) * amplitude;

        Vector3 diff = newPos - lastPos;
        diff = diff.normalized * speed * Time.deltaTime;

        // On the first step lastPos is lifted to the curve's height, so later steps follow the
        // curve from there rather than from zero.
        if (lastPos == Vector3.zero)
		{
            lastPos.y = newPos.y;
            startPos.y -= newPos.y;
        }

        transform.position += diff;
        lastPos += diff;
        xDiff += diff.x;
    }

    void CheckForJump()
    {
        // Casts 1 unit toward targetPos and keeps the first listed hit whose tag differs from this
        // object's, so colliders sharing the enemy's tag are skipped.
        rayCollisions = Physics2D.RaycastAll(transform.position, targetPos - transform.position, 1f);

        // A default hit has no collider, which the check below treats as no obstacle.
        RaycastHit2D obstacleHit = new RaycastHit2D();

        foreach (RaycastHit2D rayHit in rayCollisions)
        {
            if(rayHit.collider.tag != gameObject.tag)
            {
                obstacleHit = rayHit;
                break;
            }
        }

        Debug.DrawRay(transform.position, targetPos - transform.position, Color.red);

        if (obstacleHit.collider && !jumpAnimInProgress)
        {
            if (obstacleHit.collider.tag == "Obstacle")
            {
                // Jumps only while visible, no more than half a camera width right of the camera
                // centre.
                if(transform.position.x - FootballCamera.instance.cam.transform.position.x <= FootballCamera.instance.GetCamHalfWidth())
				{
                    jumpAnimInProgress = true;
                    if (right)
                    {
                        controller.PlayAni(animationsList.JumpRight, false);
                        controller.AddToPlaySequence(animationsList.RunRight);
                    }
                    else
                    {
                        controller.PlayAni(animationsList.JumpLeft, false);
                        controller.AddToPlaySequence(animationsList.RunLeft);
                    }
                    // The boost lasts until onJumpDone runs; jumpAnimInProgress blocks a second
                    // boost until then.
                    moveSpeed = moveSpeed * jumpSpeedMultiplier;
                    controller.skeletonAnimation.AnimationState.Complete += onJumpDone;
                }    
            }
        }
    }

    /// <summary>
    /// Same as the other overload, but probes toward a given point and boosts the sine speed
    /// instead of moveSpeed.
    /// </summary>
    void CheckForJump(Vector2 _customTarget)
    {
        rayCollisions = Physics2D.RaycastAll(transform.position, _customTarget - (Vector2)transform.position, 1f);

        RaycastHit2D obstacleHit = new RaycastHit2D();

        foreach (RaycastHit2D rayHit in rayCollisions)
        {
            if (rayHit.collider.tag != gameObject.tag)
            {
                obstacleHit = rayHit;
                break;
            }
        }

        Debug.DrawRay(transform.position, _customTarget - (Vector2)transform.position, Color.red);

        if (obstacleHit.collider && !jumpAnimInProgress)
        {
            if (obstacleHit.collider.tag == "Obstacle")
            {
				if (transform.position.x - FootballCamera.instance.cam.transform.position.x <= FootballCamera.instance.GetCamHalfWidth())
				{
                    jumpAnimInProgress = true;
                    if (right)
                    {
                        controller.PlayAni(animationsList.JumpRight, false);
                        controller.AddToPlaySequence(animationsList.RunRight);
                    }
                    else
                    {
                        controller.PlayAni(animationsList.JumpLeft, false);
                        controller.AddToPlaySequence(animationsList.RunLeft);
                    }
                    speed = speed * jumpSpeedMultiplier;
                    controller.skeletonAnimation.AnimationState.Complete += onJumpDone;
                }
            }
        }
    }

    /// <summary>
    /// A carried ball first gets its sorting back and is unparented, so destroying this object does
    /// not destroy the ball.
    /// </summary>
    private void Destroy()
	{
        if(takenBall)
		{
            Ball.instance.ResetSorting();
            Ball ball = GetComponentInChildren<Ball>();
            if(ball)
			{
                ball.transform.parent = null;
            }
        }

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// On each interval, while the ball is free and play continues, retargets and swaps the run
    /// animation only when the facing changes; otherwise it forces a left run on every tick.
    /// </summary>
    IEnumerator CheckForDirection()
    {
        while (true)
        {
            yield return new WaitForSeconds(directionCheckInterval);

            if (Ball.instance != null)
            {
                if (!Ball.instance.taken && FootballController.instance.gameState == FootballGameState.Playing)
                {
                    if (type == FootballEnemyType.Follower)
                    {
                        targetPos = Ball.instance.transform.position + new Vector3(0, follwerOffset, 0);
                    }
                    else
                    {
                        targetPos = Ball.instance.transform.position;
                    }

                    float angle = GetAngleToBall();

                    if ((angle >= 0 && angle < 90) ||
                        (angle >= 270 && angle < 360))
                    {
                        if(!right)
						{
                            controller.PlayAni(animationsList.RunRight);
                            right = true;
                        }
                    }
                    else if (angle >= 90 && angle < 270)
                    {
                        if(right)
						{
                            controller.PlayAni(animationsList.RunLeft);
                            right = false;
                        }
                    }
                }
                else
                {
                    controller.PlayAni(animationsList.RunLeft);
                    right = false;
                }
            }
        }
    }

    float GetAngleToBall()
    {
        // Atan2 converted to degrees and made absolute: 0 is straight right, 90 straight up or
        // down, and 180 straight left.
        return Mathf.Abs(Mathf.Atan2(Ball.instance.transform.position.y - transform.position.y, Ball.instance.transform.position.x - transform.position.x) * 180 / Mathf.PI);
    }

	public void SetZPosition()
	{
        // A z of 90 matches Ball.SetZPosition, so enemies and the ball share one depth.
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }
}
