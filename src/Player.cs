/*
 * A player figure that turns its idle pose toward the ball. Unless marked last, Start initializes
 * its Spine controller, and a coroutine re-picks the facing every 0.3 seconds from the angle to
 * Ball.instance. Awake pins the player at z 90. SetSkin and TurnStraight initialize the controller
 * on demand.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Player behaviour component
/// </summary>
public class Player : MonoBehaviour, IPositioner
{
    [HideInInspector]
    public bool last;
    [Space(10)]
    [Header("Enemy spawn parameters")]
    [Tooltip("When passing ball to this player should an enemy spawn and run towards it?")]
    public bool hasEnemy;
    [Tooltip("If left at 0 it will default to Random.Range(3, 9)")]
    public float enemySpeed;
    [Tooltip("Delay of spawned enemy")]
    public float enemyDelay;
    [Tooltip("Drag another player here if you want to spawn enemy for it when passing ball to this player")]
    public Player nextPlayerWithEnemy;
    [HideInInspector]
    [Space(10)]
    public AnimalAnimationsList animationsList;
    public AnimalSorter sorter;
    private SpineAnimationsController controller;
    private float directionCheckInterval = .3f;

    public void SetZPosition()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }

    private void Awake()
    {
        SetZPosition();
    }

	public virtual void Start ()
    {
        if (!last)
        {
            controller = animationsList.Init();
            if (!last && Ball.instance != null)
            {
                SetDirectionalAnim();
            }
        }

        StartCoroutine(CheckForDirection());
    }

    public void SetSkin(string _skinName = "cat")
    {
        // Lazy initialization is needed because SetSkin may run before Start or on a last player,
        // whose Start skips Init.
        if (controller == null) { controller = animationsList.Init(); }
        controller.skeletonAnimation.Skeleton.SetSkin(_skinName);
        controller.skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        // Resetting slots and reapplying the current animation makes the new skin show at once.
        controller.skeletonAnimation.AnimationState.Apply(controller.skeletonAnimation.Skeleton);
    }

    public void TurnStraight()
    {
        if (!last)
        {
            if(controller == null) { controller = animationsList.Init(); }
            controller.PlayAni(animationsList.Idle, false);
        }
        
    }

    /// <summary>
    /// Set directional animation play
    /// </summary>
    private void SetDirectionalAnim()
    {
        // Atan2 gives -180..180 degrees; the absolute value folds this to 0..180, so a ball above
        // or below gives the same choice.
        float angle = Mathf.Atan2(Ball.instance.transform.position.y - transform.position.y, Ball.instance.transform.position.x - transform.position.x) * 180 / Mathf.PI;
        angle = Mathf.Abs(angle);

        // Angles 0–80 face right, above 95 face left, and 80–95, with the ball nearly straight up
        // or down, use plain Idle.
        if (angle >= 0 && angle <= 80)
        {
            controller.PlayAni(animationsList.IdleRight);
        }
        else if (angle > 95 && angle <= 300)
        {
            controller.PlayAni(animationsList.IdleLeft);
        }
        else
        {
            controller.PlayAni(animationsList.Idle);
        }
    }

    /// <summary>
    /// Check regularly for direction change
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckForDirection()
    {
        // Loops until the object is disabled or destroyed, checking last and the ball on each
        // pass.
        while(true)
        {
            yield return new WaitForSeconds(directionCheckInterval);
            if (!last)
            {
                if (Ball.instance != null)
                {
                    SetDirectionalAnim();
                }
            }
        }
    }
}
