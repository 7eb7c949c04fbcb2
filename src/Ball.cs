/*
 * Drives the single football. A kick tweens the ball toward a target. Trigger contacts during play
 * either end the game on an obstacle or hand control back in a pass zone. Each frame the sprite
 * spins by the distance the ball travelled. Awake publishes the static instance and records the
 * starting sorting orders, so an enemy carrying the ball can raise them with UpdateSorting and
 * restore them with ResetSorting.
 */
using UnityEngine;

[SelectionBase]
public class Ball : MonoBehaviour, IPositioner
{
    /// <summary>
    /// Assigned in Awake, so the last ball to wake becomes the shared instance.
    /// </summary>
    public static Ball instance;
    public GameObject sprite;
    public TrailRenderer trail;
    public ParticleSystem kickParticles;

    public float moveSpeed = 15;

    public float rotationMultiplier = 0.5f;

    public CircleCollider2D circleCollider;

    [HideInInspector]
    public bool taken;
    [HideInInspector]
    public bool isMoving;

    public SpriteRenderer mainSpriteRenderer;
    public SpriteRenderer glareSpriteRenderer;
    public SpriteRenderer shadowSpriteRenderer;

    int startSortingOrderMain;
    int startSortingOrderGlare;
    int startSortingOrderShadow;

    /// <summary>
    /// Circumference of the collider, used to turn distance travelled into degrees rolled.
    /// </summary>
    float length;

    Vector3 enemyBallPos;
    Vector3 ballPos;
    Vector3 lastPos;
    /// <summary>
    /// False until the first pass zone is entered after SetAsFree; that first entry skips the catch
    /// sound.
    /// </summary>
    bool firstPass;

    void Awake()
    {
		mainSpriteRenderer = sprite.GetComponent<SpriteRenderer>();
		startSortingOrderMain = mainSpriteRenderer.sortingOrder;
		startSortingOrderGlare = glareSpriteRenderer.sortingOrder;
		startSortingOrderShadow = shadowSpriteRenderer.sortingOrder;
		instance = this;
        // For example, a radius of 0.5 gives a length of about 3.14.
        length = circleCollider.radius * 2 * Mathf.PI;

        // Seeding both positions with the start position keeps the first Update from spinning the
        // sprite.
        ballPos = transform.position;
        lastPos = ballPos;
    }

	void Start()
	{
        SetZPosition();
	}

	public void SetAsFree()
    {
        taken = false;
        firstPass = false;
    }

    public void UpdateSorting(int _order)
    {
        mainSpriteRenderer.sortingOrder = _order;
        // Glare and shadow stay 50 and 100 below the main sprite so their stacking is kept; for
        // example, 120 gives 70 and 20.
        glareSpriteRenderer.sortingOrder = _order - 50;
        shadowSpriteRenderer.sortingOrder = _order - 100;
    }

    public void ResetSorting()
    {
        mainSpriteRenderer.sortingOrder = startSortingOrderMain;
        glareSpriteRenderer.sortingOrder = startSortingOrderGlare;
        shadowSpriteRenderer.sortingOrder = startSortingOrderShadow;
    }

    public void MoveTowards(Transform _target)
    {
        SoundController.instance.PlaySound(Sounds.FootballKick);
        isMoving = true;
        kickParticles.Play();
        // When the tween finishes, iTween calls CheckForEnd on this object by name, so renaming
        // that method breaks the callback.
        iTween.MoveTo(gameObject, iTween.Hash("position", _target, "speed", moveSpeed, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CheckForEnd"));
    }

    public void MoveTowards(Vector3 _target)
    {
        SoundController.instance.PlaySound(Sounds.FootballKick);
        isMoving = true;
        kickParticles.Play();
        iTween.MoveTo(gameObject, iTween.Hash("position", _target, "speed", moveSpeed, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "CheckForEnd"));
    }

    /// <summary>
    /// Runs after each kick tween. It straightens the active player and ends the game as a win when
    /// that player is flagged last.
    /// </summary>
    void CheckForEnd()
    {
        isMoving = false;
        FootballController.instance.activePlayer.TurnStraight();
        if (FootballController.instance.activePlayer.last)
        {
            FootballController.instance.EndGame(true);
        }
    }

    public void SetBallAsTaken(Vector3 _ballPos)
    {
        taken = true;
        enemyBallPos = _ballPos;
        // islocal moves the ball in its parent's space, which matters because Enemy.TakeBall
        // parents the ball to the enemy before calling this.
        iTween.MoveTo(gameObject, iTween.Hash("position", enemyBallPos, "speed", 3f, "islocal", true));
    }

	private void OnTriggerEnter2D(Collider2D collision)
	{
        if (FootballController.instance.gameState == FootballGameState.Playing)
        {
            if (collision.tag == "Obstacle")
            {
                SoundController.instance.PlaySound(Sounds.FootballObstacleHit, 3f);
                // Halting the ball and camera tweens freezes the scene at the moment of the hit.
                iTween.Stop(gameObject);
                iTween.Stop(Camera.main.gameObject);
                // An obstacle whose parent rotates is paused and reported through its parent, so
                // the whole rotating object stops.
                if(collision.gameObject.transform.parent != null && collision.gameObject.transform.parent.gameObject.GetComponent<RotatingObstacle>() != null)
                {
                    iTween.Pause(collision.transform.parent.gameObject);
                    FootballController.instance.SetCollisionObstacle(collision.gameObject.transform.parent.gameObject);
                }
                else
                {
                    iTween.Pause(collision.gameObject);
                    FootballController.instance.SetCollisionObstacle(collision.gameObject);
                }
               
                FootballController.instance.EndGame(false);
                // Returning here keeps an obstacle contact from also being handled as a pass zone.
                return;
            }

            if (collision.tag == "BallZone")
            {
                if (firstPass)
                {
                    SoundController.instance.PlaySound(Sounds.FootballCatch);
                }
				else
				{
                    firstPass = true;
				}

                // Entering a pass zone gives control back and lets any queued pass proceed.
                FootballController.instance.canControl = true;
                FootballController.instance.CheckForQueuedPass();
            }
        }
	}

	private void Update()
	{
        // The distance moved since the last frame. With length this gives degrees rolled: 1 unit
        // over a length of 3.14 at a multiplier of 0.5 is about 57 degrees.
        float dist = Vector3.Distance(ballPos, transform.position);
        ballPos = transform.position;

        // Moving left flips the sign of the spin; any other motion keeps the positive direction.
        if ((ballPos.x) > (lastPos.x))
        {
            sprite.transform.Rotate(Vector3.back, dist * 360 / length * rotationMultiplier);
        }
        else if((ballPos.x) < (lastPos.x))
        {
            sprite.transform.Rotate(Vector3.back, dist * 360 / length * -rotationMultiplier);
        }
		else
		{
            sprite.transform.Rotate(Vector3.back, dist * 360 / length * rotationMultiplier);
        }
        lastPos = ballPos;
	}

	public void SetZPosition()
	{
        // A z of 90 matches Enemy.SetZPosition, so the ball and the enemies share one depth.
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }
}
