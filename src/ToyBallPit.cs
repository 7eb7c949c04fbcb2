/*
 * A ball pit that lays out its balls at start, then keeps an equipped animal walking and jumping
 * inside it. Each landing scatters nearby balls. EquipedUpdate chooses one of three branches each
 * call from midair and triggerJump. The midair branch integrates the jump height under gravity
 * until landing. The touch-jump branch waits out jumpDelay. The walk branch moves walkX between -1
 * and 1 and takes low jumps at random 1 to 3 s intervals. The animal's position is rebuilt from
 * toySnapPosition every call, and after timeInToy it is removed only while on the ground. The ball
 * cover hides after one second of Update ticks.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class ToyBallPit : ToyBase
{
    public GameObject prefabBall;
    public Transform ballParent;

    public int ballCount;
    public float ballForce;
    private float midairY;
    private float walkX;
    private bool midair;
    private float velocity;
    private bool snapped;
    private float jumpDelay;
    private float lowJumpDelay;
    public float jumpVelocity = 5;
    public float lowJumpVelocity = 4;
    public float walkDistance = 0.8f;
    private float gravity = -9.81f;
    private int walkDir = 1;
    public float rotationLimit = 15f;
    public float speedMultiplier = 2.0f;
    public GameObject ballCover;

    private bool triggerJump;
    private bool hadAnimal;
    private bool isLowJump;
    private float coverTime = 1.0f;

    public BallPitBall[] balls;

    private void Start()
    {
        balls = new BallPitBall[ballCount];

        // Lays balls in rows of 8, spaced 0.3 across and 0.6 up, starting 1 unit left of the pit
        // and 0.6 further in z. Ball i=9 sits at x=1, y=1, an offset of (-0.7, 0.6, 0.6).
        int perRow = 8;
        int x = 0;
        int y = 0;
        float size = 0.3f;
        for (int i = 0; i < ballCount; i++)
        {
            Vector3 ballPos = transform.position;
            ballPos.x += x * size - 1f;
            ballPos.y += y * size * 2f;
            ballPos.z += 0.6f;
            balls[i] = Instantiate(prefabBall, ballPos, Quaternion.identity, ballParent).GetComponent<BallPitBall>();
            balls[i].pit = transform;
            x++;

            if(x >= perRow)
            {
                y++;
                x = 0;
            }
        }
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);
        // base.OnTouch always runs; a jump is queued only when an animal is present and the state
        // is Equipped.
        if (animal == null || state != ToyState.Equipped)
            return;

        // Each touch also resets equipedTimer, so touching keeps the animal in the pit longer.
        if (!midair)
            animal.animController.PlayAni(animal.animList.Idle, true);

        triggerJump = true;
        equipedTimer = 0f;
    }

    public override void Update()
    {
        base.Update();

        // The cover is turned off once, on the tick where coverTime first reaches 0; after that
        // the check skips.
        if(coverTime > 0)
        {
            coverTime -= Time.deltaTime;
            if(coverTime <= 0)
            {
                ballCover.SetActive(false);
            }
        }
    }

    public override void JumpEnded()
    {
        // The integer Random.Range excludes 3, so the index steps by 1 or 2 and skips about a
        // third of the balls. Only balls within 1 unit are pushed, always with an upward
        // component, and at half force after a low jump.
        for (int i = 0; i < balls.Length; i+= UnityEngine.Random.Range(1, 3))
        {
            if (Vector3.Distance(balls[i].transform.position, transform.position) < 1f)
                balls[i].rb.AddForce(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0.5f, 1f), 0).normalized * ballForce * (isLowJump? 0.5f : 1f), ForceMode.Impulse);
        }

        SoundController.instance.PlaySound(Sounds.AnimalInBallPit, 0.8f, true, transform.position.x, 0);
    }

    public override void EquipedUpdate()
    {
        if (animal == null)
        {
            // With no animal, walk and jump state are reset, so the next animal starts centred and
            // its walk animation plays on its first call.
            hadAnimal = false;
            midairY = 0;
            walkX = 0;
            return;
        }

        if (midair)
        {
            // Height is updated before velocity. With jumpVelocity 5 and gravity -9.81, the animal
            // rises to about 1.27 and lands after about 1.02 s.
            midairY += velocity * Time.deltaTime;
            velocity += gravity * Time.deltaTime;

            if (midairY <= 0)
            {
                midairY = 0;
                // The landing sets jumpDelay to 0.5, so a jump queued by touch waits half a second
                // on the ground.
                jumpDelay = 0.5f;
                midair = false;
                JumpEnded();

                animal.animController.PlayAni(walkDir > 0 ? animal.animList.WalkRight : animal.animList.WalkLeft, true);
                animal.skeletonAnimation.timeScale = 1f;
                isLowJump = false;
            }
        }
        else if (triggerJump)//base jump
        {
            // While a touch jump waits, the walk branch does not run, so walkX holds still.
            jumpDelay -= Time.deltaTime;
            if(jumpDelay <= 0)
            {
                velocity = jumpVelocity;
                midairY = 0;
                midair = true;
                SoundController.instance.PlaySound(Sounds.AnimalJump, 2.0f, true, transform.position.x, 0);
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x, 0);
                triggerJump = false;
                //Play jump animistion
                animal.animController.PlayAni(animal.animList.InTheAir, true);
            }
        }
        else
        {
            
            // hadAnimal is false on a new animal's first call or after BeginRemove. That call
            // starts the walk animation and draws the first low-jump delay.
            if(!hadAnimal)
            {
                animal.animController.PlayAni(walkDir > 0 ? animal.animList.WalkRight : animal.animList.WalkLeft , true);
                animal.skeletonAnimation.timeScale = 1f;
                lowJumpDelay = UnityEngine.Random.Range(1f, 3f);
            }


            lowJumpDelay -= Time.deltaTime;
            if (lowJumpDelay <= 0)
            {
                velocity = lowJumpVelocity;
                midairY = 0;
                midair = true;
                SoundController.instance.PlaySound(Sounds.AnimalJump, 2.0f, true, transform.position.x, 0);
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x, 0);
                isLowJump = true;
                //Play jump animistion
                animal.animController.PlayAni(animal.animList.InTheAir, true);
                lowJumpDelay = UnityEngine.Random.Range(1f, 3f);
            }

            // walkX moves 1 unit per second and reverses at ±1, clamping there. Scaled by the
            // default walkDistance of 0.8, the animal travels 1.6 units from end to end.
            walkX += walkDir * Time.deltaTime;
            if(walkX >= 1f)
            {
                walkDir = -1;
                walkX = 1f;
                // Play walk animation right to left
                animal.animController.PlayAni(animal.animList.WalkLeft, true);
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x, 0);
                animal.skeletonAnimation.timeScale = 1f;
            }
            else if (walkX <= -1f)
            {
                walkDir = 1;
                walkX = -1f;
                SoundController.instance.PlaySound(Sounds.BallPitWalk, 0.8f, true, transform.position.x, 0);
                //Play walk animation left to right
                animal.animController.PlayAni(animal.animList.WalkRight, true);
                animal.skeletonAnimation.timeScale = 1f;
            }
        }

        if (midair)
        {
            // The position is recomputed from the snap point each call instead of accumulating, so
            // it cannot drift away from the pit.
            animal.transform.position = toySnapPosition.position + Vector3.up * midairY + Vector3.right * walkX * walkDistance;
            animal.transform.rotation = Quaternion.identity;
        }
        else
        {
            animal.transform.position = toySnapPosition.position + Vector3.right * walkX * walkDistance;
            animal.transform.rotation = Quaternion.identity;
        }

        hadAnimal = true;

        equipedTimer += Time.deltaTime;

        // Removal waits for a landing, so the animal is never taken out in mid-jump.
        if (equipedTimer >= timeInToy && !midair)
            BeginRemove();
    }

    public override void BeginRemove()
    {
        // Resets the walk and jump state so the next animal starts centred, without a queued touch
        // jump, and with the 0.5 s delay before any touch jump.
        base.BeginRemove();
        equipedTimer = 0;
        walkX = 0;
        jumpDelay = 0.5f;

        hadAnimal = false;
        triggerJump = false;
    }
}
