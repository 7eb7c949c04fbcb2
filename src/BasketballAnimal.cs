/*
 * Moves one animal through a basketball round as a state machine. It walks kinematically to its
 * target and waits with physics on; after ShootFromCannon it flies as a rigid body, and trigger
 * and collision callbacks decide what follows. A ground hit sends it off screen, while passing a
 * basket and then the reward trigger advances the level and returns it to the end of the
 * controller's queue. Leaving through a side wall removes it at once. FixedUpdate performs the
 * timed walks, and Update builds the animation controller once its list is ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasketballAnimal : MonoBehaviour
{
    public GameObject shadow;
    public Spine.Unity.SkeletonAnimation skeleton;
    public Rigidbody rb;
    public SpineAnimationsController animController;
    public BasketballAnimalAnimationList animList;

    public Collider myCollider;
    public PhysicMaterial ball;
    public PhysicMaterial animal;

    public BasketballAnimalState state;
    public BasketballGameController gameController;

    public Transform target;
    public Transform offScreenPos;

    public Vector3 screenLeftPos;
    public Vector3 screenRightPos;
    Vector3 targetPos;
    Vector3 beginPos;

    float defaultMoveTime = 2f;
    float moveTime = 2f;
    float moveForce = 40f;

    /// <summary>
    /// Seconds the animal must rest on the ground, or stay against anything else, before its state
    /// may advance.
    /// </summary>
    float collisionStayTime = 0.5f;
    float stuckStayTime = 1.5f;

    float collisionStayTimer;
    float stuckStayTimer;

    Vector3 startPos;
    float moveTimer;
    float runForce;
    float rotVal;

    /// <summary>
    /// Set when the animal enters a basket trigger in flight; the reward only counts while it is
    /// set.
    /// </summary>
    bool clearShot;
    bool canSwitchState;

    public void InitOffSreenPosition(int _index)
    {
        state = BasketballAnimalState.Init;
        clearShot = false;
        // Half the width of the orthographic view in world units.
        float cameraEdge = Camera.main.orthographicSize * Camera.main.aspect;

        screenLeftPos = transform.position;
        // Each queue index waits 1.8 units further left; size 5 and aspect 1.6 give an edge of 8,
        // so index 2 waits at x = -1 - 8 - 3.6 = -12.6 and the exit point is x = 10.
        screenLeftPos.x = -1f - cameraEdge - (_index * 1.8f);
        screenLeftPos.z = 0;

        screenRightPos = transform.position;
        screenRightPos.x = cameraEdge + 2f;

        transform.position = screenLeftPos;
        // beginPos is where the animal is parked again once removed.
        beginPos = transform.position;
        rb.interpolation = RigidbodyInterpolation.Interpolate;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
        // The position is captured now, so later moves of the target do not change the walk.
        targetPos = target.position;

        SetAnimalMaterial();
        WalkMode();
    }

    public void WalkMode()
    {
        // Walking locks all rotation; CannonMode leaves z rotation free so the body can spin
        // within the play plane.
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
    }

    public void CannonMode()
    {
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    public void SetBallMaterial()
    {
        myCollider.material = ball;
    }

    public void SetAnimalMaterial()
    {
        myCollider.material = animal;
    }

    public void GoToTarget(float _time = 2f)
    {
        transform.rotation = Quaternion.identity;

        // The walk is driven by position, so physics stays off until ReadyForCannon.
        rb.isKinematic = true;
        rb.useGravity = false;

        startPos = new Vector3(transform.position.x, transform.position.y, -0.1f);

        var targetDir = target.position.x - startPos.x;

        if (targetDir < 0)
            animController.PlayAni(animList.WalkLeft, true);
        else
            animController.PlayAni(animList.WalkRight, true);

        // Walk speed is 6 units per second, so 12 units take 2 s. A zero distance gives a zero
        // time, and the lerp in FixedUpdate clamps to the target on its first step. moveTimer is
        // not reset here; it is zeroed when a previous move completes.
        moveTime = Mathf.Abs(targetDir) / 6;

        // Plays the walk animation at 4 times speed during the move.
        animList.TrackMovement.setTimeScale(moveForce / 10);

        state = BasketballAnimalState.MoveToTarget;
    }

    void ReadyForCannon()
    {
        rb.isKinematic = false;
        rb.useGravity = true;

        animController.PlayAni(animList.Idle, true);
        animController.PlayRandomAni(animList.emotionAni, false);
        animController.AddToPlaySequence(animList.Neutral, true, 0f, 1f);
        state = BasketballAnimalState.Ready;

        // Restores normal playback speed after the walk.
        animList.TrackMovement.setTimeScale(1);
    }

    public void ShootFromCannon()
    {
        state = BasketballAnimalState.InAir;
        animController.PlayAni(animList.InTheAir, true);
        shadow.SetActive(true);
    }

    void RemoveFromStage()
    {
        // Only an animal in flight is sent off, so further ground contacts do not mount another
        // animal.
        if (state == BasketballAnimalState.InAir)
        {
            state = BasketballAnimalState.RemoveFromScreen;
            gameController.MountNextAnimal();
        }
    }

    void MoveFromScreen()
    {
        rb.isKinematic = true;
        rb.useGravity = false;

        transform.rotation = Quaternion.identity;

        var toScreenDir = transform.position.x - screenRightPos.x;

        if (toScreenDir < 0)
            animController.PlayAni(animList.WalkLeft, true);
        else
            animController.PlayAni(animList.WalkRight, true);

        // The exit walk uses the same 6 units per second toward screenRightPos.
        moveTime = Mathf.Abs(toScreenDir) / 6;
        moveTimer = 0f;
        startPos = transform.position;
        animController.PlayAni(animList.WalkRight, true);

        animList.TrackMovement.setTimeScale(moveForce / 10);
        state = BasketballAnimalState.MoveOffScreen;
    }

    void RemovedFromStage()
    {
        state = BasketballAnimalState.Removed;

        if (BasketballGameController.instance.gamePlayAnimals.Contains(this))
            BasketballGameController.instance.gamePlayAnimals.Remove(this);

        // Physics is stopped and the animal parked at its starting spot before the controller
        // rechecks the game.
        rb.interpolation = RigidbodyInterpolation.None;
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        transform.position = beginPos;

        BasketballGameController.instance.CheckGameState();
    }

    void AddToQue()
    {
        clearShot = false;
        // Removing and re-adding moves this animal to the end of the list before the next one is
        // mounted.
        gameController.gamePlayAnimals.Remove(this);
        gameController.gamePlayAnimals.Add(this);
        gameController.MountNextAnimal();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Any new contact restarts both rest timers, so the full time must pass without a fresh
        // contact.
        collisionStayTimer = 0f;
        stuckStayTimer = 0f;
        canSwitchState = false;

        if (state == BasketballAnimalState.InAir)
        {
            // Impact sounds depend on the collided object's name, so the scene objects must keep
            // these names.
            if (collision.gameObject.name == "board")
                SoundController.instance.PlaySound(Sounds.WoodBoardhit, 1, false);

            if (collision.gameObject.name == "rim")
                SoundController.instance.PlaySound(Sounds.BasketballHitRim, 1, false);
        }

        if (state == BasketballAnimalState.InAir || state == BasketballAnimalState.RemoveFromScreen || state == BasketballAnimalState.AddToRow)
            SoundController.instance.PlaySound(Sounds.BallHit, 1, false);

        if (collision.gameObject.name == "Ground")
        {
            switch (state)
            {
                case BasketballAnimalState.InAir:
                    RemoveFromStage();
                    break;
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // Ground counts toward the 0.5 s rest and any other object toward the 1.5 s stuck time;
        // either one sets canSwitchState.
        if (collision.gameObject.name == "Ground")
        {
            collisionStayTimer += Time.deltaTime;
            if (collisionStayTimer >= collisionStayTime)
            {
                canSwitchState = true;
                collisionStayTimer = 0f;
            }
        }
        else
        {
            stuckStayTimer += Time.deltaTime;
            if (stuckStayTimer >= stuckStayTime)
            {
                canSwitchState = true;
                stuckStayTimer = 0f;
            }
        }

        switch (state)
        {
            // After a miss has landed, the body is stopped and walks off screen.
            case BasketballAnimalState.RemoveFromScreen:
                if (canSwitchState)
                {
                    canSwitchState = false;
                    rb.angularVelocity = Vector3.zero;
                    rb.velocity = Vector3.zero;

                    MoveFromScreen();
                    BasketballGameController.instance.CheckGameState();
                }
                break;
            case BasketballAnimalState.AddToRow:

                // After a scored shot has landed, the level is raised and reinitialised, then the
                // animal rejoins the queue.
                if (canSwitchState)
                {
                    canSwitchState = false;
                    rb.angularVelocity = Vector3.zero;
                    rb.velocity = Vector3.zero;

                    BasketballGameController.instance.IncreaseLevel();
                    BasketballGameController.instance.progress.MoveToNewPos();
                    BasketballGameController.instance.InitLevel();

                    AddToQue();
                }
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        switch (state)
        {
            case BasketballAnimalState.InAir:
                // Entering any of the three basket triggers marks a clean shot; the net bone then
                // also runs its LerpScale, while a miss only bends the net.
                if (other.gameObject.name == "basketLarge" || other.gameObject.name == "basketMedium" || other.gameObject.name == "basketSmall")
                    clearShot = true;

                if (clearShot)
                {
                    if (other.gameObject.name == "bone2")
                    {
                        other.gameObject.GetComponent<LerpScale>().StartLerp();
                        other.gameObject.GetComponent<BasketNetAnimControl>().Direction(rb.velocity.normalized);
                    }
                }
                else
                {
                    if (other.gameObject.name == "bone2")
                    {
                        other.gameObject.GetComponent<BasketNetAnimControl>().Direction(rb.velocity.normalized);
                    }
                }

                // The reward needs the basket trigger first; scoring sets AddToRow and clears
                // clearShot so the reward cannot repeat in the same flight.
                if (other.gameObject.name == "reward" && clearShot)
                {
                    SoundController.instance.PlaySound(Sounds.BoxOpen, 1, false);
                    SoundController.instance.PlaySound(Sounds.BasketBallNet, 1, false);
                    BasketballCoinReward.instance.DoRewarding();
                    state = BasketballAnimalState.AddToRow;
                    clearShot = false;
                }
                break;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (state == BasketballAnimalState.InAir)
        {
            // Leaving the cannon's trigger in flight sets the local z to -0.1.
            if (other.gameObject.name == "Cannon")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.1f);
            }
        }

        // Crossing either side wall in flight skips the exit walk: the animal is removed and the
        // next one mounted at once.
        if (other.gameObject.name == "LeftWallTrigger" || other.gameObject.name == "RightWallTrigger")
        {
            switch (state)
            {
                case BasketballAnimalState.InAir:
                    RemovedFromStage();
                    gameController.MountNextAnimal();
                    break;
            }
        }
    }

    void FixedUpdate()
    {
        switch (state)
        {
            // Both walks lerp by elapsed time and end by snapping, to targetPos for the approach
            // and back to beginPos for the exit.
            case BasketballAnimalState.MoveToTarget:
                moveTimer += Time.deltaTime;
                transform.position = Vector3.Lerp(startPos, targetPos, moveTimer / moveTime);

                if (moveTimer >= moveTime)
                {
                    moveTimer = 0f;

                    transform.position = targetPos;
                    ReadyForCannon();
                }
                break;

            case BasketballAnimalState.MoveOffScreen:
                moveTimer += Time.deltaTime;
                transform.position = Vector3.Lerp(startPos, screenRightPos, moveTimer / moveTime);

                if (moveTimer >= moveTime)
                {
                    moveTimer = 0f;

                    transform.position = beginPos;
                    RemovedFromStage();
                }
                break;
        }
    }

    void Update()
    {
        // Runs once after the animation list's Start: builds the controller, plays Idle and sets
        // Ready.
        if(animList.isReady && !animList.isInitialized)
        {
            animController = animList.Init();
            animController.PlayAni(animList.Idle, true);
            state = BasketballAnimalState.Ready;
        }
    }
}
