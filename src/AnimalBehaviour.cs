/*
 * Drives one animal as a state machine over AnimalState: SetState runs onStateEnd for the old
 * state and then onStateStart for the new one, while Update and FixedUpdate advance timers,
 * movement and touch dragging for whichever state is current. InitStart or Init must set
 * animalData before Update runs, because Update reads it every frame. Touch input enters Dragging
 * through OnTouch, and Update releases the animal into GetBackUp when the touch ends. Collision
 * and trigger callbacks re-route walks and start animal-to-animal communication. The animal can
 * swap between 3D and 2D physics bodies, and it shares state through the World singleton and
 * SavedData keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Spine;
using Spine.Unity;
using CalneNor;
using UnityEngine;

public class AnimalBehaviour : MonoBehaviour
{
    /// <summary>
    /// Caps the speed the animal keeps when a drag ends. For example, a release velocity of (30,
    /// 40, 0) has magnitude 50, so it is rescaled to (7.2, 9.6, 0).
    /// </summary>
    public float maxThrowVelocity = 12f;

    public InteractionTypes interact_type;

    // Animation
    public bool isAnimationBaked;
    public GameObject[] prefabsBakedAnimations;
    public GameObject spineAnimationGO;

    public CircleCollider2D touchableCollider;

    // Bed
    public int bedSeat;

    // Timers
    public float trashTimeMin;
    public float trashTimeMax;
    /// <summary>
    /// Counts down in Update. When it reaches zero while the animal is Waiting, CreateTrash spawns
    /// an item and re-rolls this timer between trashTimeMin and trashTimeMax.
    /// </summary>
    private float trashTimer;
    /// <summary>
    /// Incremented each time the animal leaves Eating. SetState spawns a forced poop and resets the
    /// count once it reaches 3.
    /// </summary>
    private int trashFeedTimes;

    // Eat
    public float minBabyEatTime = 30f;
    public float maxBabyEatTime = 90f;
    /// <summary>
    /// Random interval between hunger bubbles for babies. It is re-rolled each time the bubble is
    /// shown.
    /// </summary>
    private float babyHungerTime;
    private float babyHungerTimer;
    /// <summary>
    /// Number of feedings a baby needs before leaving Eating shows the grow-up bubble.
    /// </summary>
    private int babyFeedCount = 3;
    /// <summary>
    /// Persisted under "babyFeedCounter" plus the animal id, so progress toward growing survives
    /// reloads.
    /// </summary>
    private int babyFeedCounter;

    public float minAdultEatTime = 90f;
    public float maxAdultEatTime = 180f;
    private float adultHungerTime;
    private float adultHungerTimer;
    private bool resetHungerTimer;

    public AudioSource source;

    // Spine
    public SkeletonAnimation skeletonAnimation;
    public bool isGrounded;

    // Grow
    public float growUpTimer;
    /// <summary>
    /// Set by OnTouch when the bubble offers growing up. Update then raises babyScale by 10 per
    /// second, so a baby at -20 reaches adult size after about 2 seconds.
    /// </summary>
    private bool canGrow;

    public GameObject spineObject;

    public GameObject debugPrefab;

    // Use with balls
    public bool interestedInBall;

    /// <summary>
    /// Fetched in InitStart. Toggle2DPhysics may destroy it and Update2DToggle may recreate it, so
    /// references to it can go stale across physics swaps.
    /// </summary>
    [HideInInspector] public Rigidbody rb;

    public ToyBase activeToy;
    public Rigidbody2D rb2d;

    public PhysicMaterial pMat;
    public PhysicsMaterial2D pMat2D;
    public PhysicsMaterial2D pMat2DSlide;

    // Spine Animations
    [HideInInspector] private SpineAni Chew;
    [HideInInspector] private SpineAni Eat;
    [HideInInspector] private SpineAni EatEnd;
    [HideInInspector] private SpineAni EatStart;
    [HideInInspector] private SpineAni EyesClose;
    [HideInInspector] private SpineAni FawnLeft;
    [HideInInspector] private SpineAni FawnRight;
    [HideInInspector] private SpineAni Happy;
    [HideInInspector] private SpineAni HeadShake;
    [HideInInspector] private SpineAni HeadShakeLeft;
    [HideInInspector] private SpineAni HeadShakeRight;
    [HideInInspector] private SpineAni Idle;
    [HideInInspector] private SpineAni IdleLeft;
    [HideInInspector] private SpineAni IdleRight;
    [HideInInspector] private SpineAni InLove;
    [HideInInspector] private SpineAni InTheAir;
    [HideInInspector] private SpineAni Lay;
    [HideInInspector] private SpineAni LookAround;
    [HideInInspector] private SpineAni Neutral;
    [HideInInspector] private SpineAni Nod;
    [HideInInspector] private SpineAni NodLeft;
    [HideInInspector] private SpineAni NodRight;
    [HideInInspector] private SpineAni Sad;
    [HideInInspector] private SpineAni Squat;
    [HideInInspector] private SpineAni Surprise;
    [HideInInspector] private SpineAni ToungeOut;

    [HideInInspector] private SpineAni Walk;
    [HideInInspector] private SpineAni WalkLeft;
    [HideInInspector] private SpineAni WalkRight;
    [HideInInspector] private SpineAni Wave;
    [HideInInspector] private SpineAni WaveLeft;
    [HideInInspector] private SpineAni WaveRight;

    [HideInInspector] private SpineTrack walkTrack;
    [HideInInspector] private SpineTrack emotionTrack;

    [HideInInspector] public SpineAnimationsController animController;
    public AnimalAnimationsList animList;

    public bool selfSleep;

    /// <summary>
    /// Written only inside SetState, after the end and start hooks have run.
    /// </summary>
    public AnimalState state { get; private set; }

    public SphereCollider myCollider;
    public CircleCollider2D myCollider2D;
    public BoxCollider2D boxCollider2D;

    /// <summary>
    /// Top-down target position: x holds world x and y holds world z.
    /// </summary>
    [HideInInspector] public Vector2 destination;
    [HideInInspector] public Vector2 start;

    [HideInInspector] public Vector2 lastPos;

    private float timer;
    private float waitTime;

    public float moveForce = 1f;
    public float moveDrag = 5f;
    public float draggingMass = 0.1f;
    public float dragingDrag = 100f;
    public float dragingAngularDrag = 1f;

    /// <summary>
    /// While positive, OnCollisionEnter returns before handling bounds and animal contacts. It only
    /// counts down while the animal is Walking.
    /// </summary>
    private float ignoreCollisionTimer = 10f;
    public float ignoreCollisionTime = 10f;
    public float affectionTime = 2f;
    public float smoothTime = 0.2f;

    private float defaultMass;
    private float defaultDrag;

    private List<SpineAni> idleNonInteractiveAni;

    public CoolDownTimer coolDownTimer;

    private GameObject dragObj;
    private Dragging dragging;

    [HideInInspector] public DorvaraTouch touch;

    public bool playingJumper;

    /// <summary>
    /// Percent offset passed to ScaleBy. -20 gives a scale of 0.8 and 0 gives 1.
    /// </summary>
    private float babyScale;

    public MindBubble mindBubble;

    [HideInInspector] public AnimalData animalData;
    public AnimalTypes initAs;
    public AnimalLifeTypes lifeType;
    public bool forceInit;

    /// <summary>
    /// True while the 2D rigidbody and collider set is the active one. Update2DToggle reads it to
    /// decide which set to build.
    /// </summary>
    private bool physics2D;

    public GameObject unicornStars;

    private AnimalCommunicateTypes communicationType;

    // Ragdoll
    [HideInInspector] public bool isRagdoll;
    public PhysicMaterial pMatRagdoll;

    [HideInInspector] public bool delayFrame;

    private float affectionTimer;

    public float jumpHeight;
    [HideInInspector] public float jumpTime;
    public Vector3 startPos;
    private Vector3 smoothVelocity;
    private float smoothAngleVelocity;
    private float rotVal;

    /// <summary>
    /// Rigidbody depth recorded every FixedUpdate. Ragdoll contacts with "Bottom" put this value
    /// back so the animal keeps its depth.
    /// </summary>
    private float lastZ;
    
    // Toy
    [HideInInspector] public GameObject machinePod;
    [HideInInspector] public ToyBase toy;

    // AI
    [HideInInspector] public float runForce;

    [HideInInspector] public float communicateTimer;
    [HideInInspector] public float communicateMin = 2.5f;
    [HideInInspector] public float communicateMax = 5f;

    private float poopTime = 2f;
    private float poopTimer;

    private Machine machine;

    public AnimalJumpState jumpState;

    public TrackEntry trackEntry;

    public BedSeatData bedData;

    public Vector3 beginPos;

    public AnimalBedState animalBedState;

    private bool slide;

    /// <summary>
    /// Added to hungryWaitTime when WaitingForFood starts, to give the total time the animal waits
    /// before walking off.
    /// </summary>
    private float hungerDisplayTime;

    private float hungryWaitTimer;
    private float hungryWaitTime = 5f;

    /// <summary>
    /// Set when Talking starts or a walk stalls. The next walk with a generated destination then
    /// asks World for a clear path and clears the flag.
    /// </summary>
    private bool checkForObjectsInPath;


    [HideInInspector] public DialogType dialogType;
    [HideInInspector] public AnimalDialog dialog;

    public GameObject hat;
    public Material matPostcard;
    [HideInInspector] public Material hatMaterial;
    public GameObject receiveHatFX;
    /// <summary>
    /// BeginCommunication compares the angle between the other animal's offset and world right
    /// against this range. Angles outside 30–150 degrees start a dialog, and angles inside it
    /// trigger emoji reactions only.
    /// </summary>
    private float minCommunicateAngle = 30f;
    private float maxCommunicateAngle = 150f;
    private AnimalAI animalAI;
    
    private void Awake()
    {
    }

    /// <summary>
    /// Returns the AI component cached at the end of InitStart, so it is null before that call.
    /// </summary>
    public AnimalAI GetAIComponent()
    {
        return animalAI;
    }

    /// <summary>
    /// Enters Eating through SetState, so onStateStart's feeding bookkeeping and animations run,
    /// then raises the AI food meter.
    /// </summary>
    public void TryEat()
    {
        SetState(AnimalState.Eating);
        animalAI.IncreaseMeter(AIInteractionType.Food);
        mindBubble.Show((int)MindBubbleState.AdultEat);
    }

    /// <summary>
    /// Picks a random clip from the SoundController entry indexed by the enum value. Random.Range
    /// with ints excludes the upper bound, so any index from 0 to Length-1 can come up; the entry
    /// must hold at least one clip.
    /// </summary>
    public void PlaySound(Sounds sound)
    {
        AudioClip[] clips = SoundController.instance.sounds[(int)sound].clips;
        source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }

    /// <summary>
    /// Applies hatMaterial to the first MeshRenderer found under the hat object.
    /// </summary>
    public void ShowHat()
    {
        hat.GetComponentInChildren<MeshRenderer>().sharedMaterial = hatMaterial;
        hat.SetActive(true);
    }

    /// <summary>
    /// Besides hiding the hat, deletes the saved PNG so InitStart will not load it again. The file
    /// name depends only on animal type, so animals of the same type share one hat file.
    /// </summary>
    public void RemoveHat()
    {
        hat.GetComponentInChildren<MeshRenderer>().sharedMaterial = null;
        hat.SetActive(false);
        hatMaterial = null;
        string path = Application.persistentDataPath + "/Hat" + animalData.type + ".png";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Checks whether the current state belongs to a list of non-interactive states
    /// </summary>
    public bool AbleToEat()
    {
        // Returns true for exactly four states: Waiting, Walking, WaitingForFood and StopForFood.
        return state == AnimalState.Waiting || state == AnimalState.Walking || state == AnimalState.WaitingForFood || state == AnimalState.StopForFood;
    }

    public bool DoesHatExist()
    {
        string path = Application.persistentDataPath + "/Hat" + animalData.type + ".png";
        return File.Exists(path);
    }

    /// <summary>
    /// Destroys the currently active body and colliders immediately, so the Update2DToggle call
    /// right after sees no rigidbody and builds the other set. Calling this with the mode already
    /// active destroys nothing. slide is stored first because the new 2D collider picks its
    /// material from it.
    /// </summary>
    public void Toggle2DPhysics(bool enable, bool slide = false)
    {
        this.slide = slide;
        if (enable)
        {
            if (!physics2D)
            {
                // DestroyImmediate is used so that rb compares equal to null within this same
                // call.
                DestroyImmediate(rb);
                DestroyImmediate(myCollider);
                physics2D = true;
            }
        }
        else
        {
            if (physics2D)
            {
                DestroyImmediate(rb2d);
                if (myCollider2D != null)
                {
                    DestroyImmediate(myCollider2D);
                }
                
                if (boxCollider2D != null)
                {
                    DestroyImmediate(boxCollider2D);
                }
                
                physics2D = false;
            }
        }
        Update2DToggle();
    }

    /// <summary>
    /// Replaces any previous bed seat data with a new record for the given seat.
    /// </summary>
    public void InitBedSeatData(int _seat, bool _showTimer, bool _enterOnCollision)
    {
        bedData = new BedSeatData(_seat, _showTimer, _enterOnCollision);
    }

    /// <summary>
    /// One-time setup: grounding, timers, animal data, size, first state, hunger timing and saved
    /// hat. The animal's AI component is cached last.
    /// </summary>
    public void InitStart()
    {
        interact_type = InteractionTypes.None;
        rb = GetComponent<Rigidbody>();

        Vector3 initPos = transform.position;
        // Snaps the height to the ground height World reports for this depth.
        initPos.y = World.instance.GetYFromZ(initPos.z);
        transform.position = initPos;

        // Trash appears after a random delay between trashTimeMin and trashTimeMax.
        trashTimer = UnityEngine.Random.Range(trashTimeMin, trashTimeMax);

        // Kept so a released drag can restore the body's mass.
        defaultMass = rb.mass;
        defaultDrag = rb.drag;

        // forceInit builds the data from the inspector's initAs and lifeType, with the id read
        // from the SavedData key of the type name plus "Number".
        if (forceInit)
        {
            animalData = new AnimalData();
            animalData.Init(initAs, lifeType);
            animalData.id = SavedData.GetInt(initAs + "Number", 0);

            if (animalData != null)
            {
                Init(animalData);
            }
        }

        if (animalData.type == AnimalTypes.unicorn)
        {
            unicornStars.SetActive(true);
        }

        // Babies start at 80% size via a -20 percent offset; adults use full size.
        switch (animalData.lifeType)
        {
            case AnimalLifeTypes.Baby:
                babyScale = -20;
                ScaleBy(-20f);
                break;
            case AnimalLifeTypes.Adult:
                babyScale = 0f;
                ScaleBy(0f);
                break;
        }

        // A per-id SavedData flag makes the animal show affection only on its first appearance;
        // later loads start in Waiting.
        if (SavedData.GetInt("animalId " + animalData.id + "_first_time_appear", 0) == 0)
        {
            SetState(AnimalState.ShowAffection);
            SavedData.SetInt("animalId " + animalData.id + "_first_time_appear", 1);
        }
        else
        {
            SetState(AnimalState.Waiting);
        }

        if (animalData.lifeType == AnimalLifeTypes.Baby)
        {
            // Restores the persisted feed count and rolls the first hunger interval.
            babyFeedCounter = SavedData.GetInt("babyFeedCounter" + animalData.id, 0);
            babyHungerTime = UnityEngine.Random.Range(minBabyEatTime, maxBabyEatTime);
        }
        else
        {
            adultHungerTime = UnityEngine.Random.Range(minAdultEatTime, maxAdultEatTime);
        }

        string path = Application.persistentDataPath + "/Hat" + animalData.type + ".png";
        if (File.Exists(path))
        {
            var bytes = File.ReadAllBytes(path);
            // The texture starts at 2x2; LoadImage resizes it to the image stored in the file.
            Texture2D tex = new Texture2D(2, 2);
            ImageConversion.LoadImage(tex, bytes);
            // Hat material is a copy of matPostcard, so setting its texture does not change the
            // shared asset.
            hatMaterial = Instantiate(matPostcard);
            hatMaterial.mainTexture = tex;
            ShowHat();
        }

        // Cache
        animalAI = GetComponent<AnimalAI>();
    }

    /// <summary>
    /// Turns on the hat-received effect if one is assigned; otherwise does nothing.
    /// </summary>
    public void ShowHatReceiveFX()
    {
        if (receiveHatFX != null)
        {
            receiveHatFX.SetActive(true);
        }
    }

    /// <summary>
    /// Non-baked animals take the next skeleton from World's shared pool and advance World's shared
    /// index, so each call uses up one pool entry. The skin is chosen by the animal type's name.
    /// Baked animals instead spawn the prefab indexed by initAs, half a unit below the pivot.
    /// </summary>
    public void Init(AnimalData _animalData)
    {
        animalData = _animalData;
        if (!isAnimationBaked)
        {
            skeletonAnimation.skeleton = World.instance.skeletons[World.instance.skeletonIndex++];
            skeletonAnimation.Initialize(false);

            skeletonAnimation.Skeleton.SetSkin(animalData.type.ToString());

            skeletonAnimation.Skeleton.SetSlotsToSetupPose();
            skeletonAnimation.AnimationState.Apply(skeletonAnimation.Skeleton);
            InitAnimations();
        }
        else
        {
            // Animation enum list. The order is the same as in AnimalTypes enum.
            GameObject go = Instantiate(prefabsBakedAnimations[(int)initAs], transform);
            go.transform.localPosition = new Vector3(0, -0.5f, 0);
        }
    }

    /// <summary>
    /// Uniform scale of 1 + percent/100. For example, -20 gives 0.8, 0 gives 1, and -10 gives 0.9.
    /// </summary>
    private void ScaleBy(float _percent)
    {
        float scale = 1f;
        float scaleToAdd = (scale / 100) * _percent;
        scale += scaleToAdd;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Builds the animation controller from animList. Every Spine play and reset call relies on it
    /// when animations are not baked.
    /// </summary>
    private void InitAnimations()
    {
        animController = animList.Init();
    }

    // This is used to make the animal non-interactable with touch
    public bool CanInteract()
    {
        bool interactable = true;
        if (mindBubble.IsShowing()
            && (state == AnimalState.PhysicsTakeOver
            || state == AnimalState.Talking))
        {
            interactable = false;
        }

        return interactable;
    }

    /// <summary>
    /// Checks if an animal can use an object depending on the cool down of said object
    /// </summary>
    public bool CanUseObject(GameObject _obj)
    {
        bool interactable = true;
        if (!coolDownTimer.IsCoolDownCompleteForObject(_obj))
        {
            interactable = false;
        }

        if (mindBubble.IsShowing())
        {
            mindBubble.Hide();
        }
        
        return interactable;
    }

    /// <summary>
    /// Clears rotation and motion and turns gravity off so the toy can position the animal, then
    /// enters InToy, where Update watches for a swipe to remove it.
    /// </summary>
    public void UseToy(ToyBase _toy)
    {
        toy = _toy;
        rb.transform.rotation = Quaternion.identity;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        SetState(AnimalState.InToy);
    }

    /// <summary>
    /// Teleports into the pod with the z tilt cleared. The collider becomes a trigger and the body
    /// kinematic; onStateEnd for InPod turns the trigger off again.
    /// </summary>
    public void PutInside(Vector3 dest)
    {
        mindBubble.Hide();
        rb.velocity = Vector3.zero;
        transform.position = dest;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        SetState(AnimalState.InPod);
        rb.isKinematic = true;
        rb.useGravity = false;
        myCollider.isTrigger = true;
    }

    /// <summary>
    /// Clears the ragdoll flag and rotation freedom, then freezes the body and removes any z tilt.
    /// </summary>
    public void Sleep()
    {
        DisableRagdoll();
        rb.isKinematic = true;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Frees rotation around z only and switches to the ragdoll physics material.
    /// </summary>
    public void EnableRotation()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        myCollider.sharedMaterial = pMatRagdoll;
    }

    /// <summary>
    /// Freezes all rotation and restores the normal material.
    /// </summary>
    public void DisableRotation()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        myCollider.sharedMaterial = pMat;
    }

    /// <summary>
    /// Re-enables simulation, collisions and gravity. It does not set isRagdoll.
    /// </summary>
    public void EnableRagdoll()
    {
        rb.isKinematic = false;
        rb.detectCollisions = true;
        rb.useGravity = true;
    }

    /// <summary>
    /// Freezes rotation and clears the ragdoll flag. It does not change kinematic or gravity
    /// settings.
    /// </summary>
    public void DisableRagdoll()
    {
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        isRagdoll = false;
    }


    /// <summary>
    /// Called every FixedUpdate while Dragging. It converts the touch to a world point half a unit
    /// below the finger at the animal's own depth, then sets velocity to 20 times the offset. For
    /// example, a 0.1 unit gap gives a speed of 2 that step.
    /// </summary>
    public void UpdatePosition()
    {
        Vector3 curPos = new Vector3(touch.touch.position.x, touch.touch.position.y, 0f);
        curPos = World.instance.gameCamera.ScreenToWorldPoint(curPos);
        curPos.y -= 0.5f;
        curPos.z = transform.position.z;
        Vector3 dir = curPos - transform.position;
        rb.velocity = dir * 20f;
    }

    /// <summary>
    /// Spawns a trash item at the animal, records it in World's trash list and saves that list. It
    /// also re-rolls trashTimer.
    /// </summary>
    public void CreateTrash(bool forcePoop = false, bool forceCoin = false)
    {
        int index = 0;
        if (!forcePoop)
        {
            // With an int Range the upper bound is excluded, so this yields 0 to Length-2.
            // forcePoop leaves the index at 0.
            index = UnityEngine.Random.Range(0, World.instance.prefabsTrash.Length - 1);
        }

        // Skips index 3, which only forceCoin selects. For example, with 6 prefabs the roll of 0–4
        // maps to 0, 1, 2, 4 or 5.
        if (index >= 3)
        {
            index++;
        }

        if (forceCoin)
        {
            index = 3;
        }
        Vector3 pos = transform.position + (Vector3.forward * 0.05f);
        
        if (forceCoin)
        {
            pos.z -= 0.5f;
        }

        pos.y = World.instance.GetYFromZ(pos.z);

        GameObject go = Instantiate(World.instance.prefabsTrash[index], pos, Quaternion.identity, World.instance.gameParent);

        trashTimer = UnityEngine.Random.Range(trashTimeMin, trashTimeMax);

        // The item count is World's coinsAfterSleep entry for this animal id when forceCoin is set
        // and selfSleep is false; otherwise it is 1. Both values are cast to byte.
        TrashData td = new TrashData(go.transform.position.x, go.transform.position.z, (byte)index, forceCoin && !selfSleep ? (byte)World.instance.coinsAfterSleep[animalData.id] : (byte)1);
        go.GetComponent<Touchable>().trashData = td;
        World.instance.listTrash.list.Add(td);
        World.instance.SaveTrash();
    }

    /// <summary>
    /// Builds a fresh body and collider only when both rigidbodies are missing, which happens right
    /// after Toggle2DPhysics destroys one set. It runs every frame but does nothing otherwise. The
    /// 2D and 3D colliders share the same 0.6 offset and radius.
    /// </summary>
    private void Update2DToggle()
    {
        if (rb2d == null)
        {
            if (rb == null)
            {
                if (physics2D)
                {
                    rb2d = gameObject.AddComponent<Rigidbody2D>();

                    rb2d.angularDrag = 0f;
                    rb2d.drag = 0;
                    rb2d.interpolation = RigidbodyInterpolation2D.Interpolate;
                    myCollider2D = gameObject.AddComponent<CircleCollider2D>();
                    myCollider2D.offset = Vector2.up * 0.6f;
                    myCollider2D.radius = .6f;
                    myCollider2D.sharedMaterial = slide ? pMat2DSlide : pMat2D;
                }
                else
                {
                    rb = gameObject.AddComponent<Rigidbody>();

                    rb.angularDrag = 0f;
                    // A new 3D body starts kinematic with rotation frozen. State hooks decide when
                    // it simulates.
                    rb.isKinematic = true;
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    rb.constraints = RigidbodyConstraints.FreezeRotation;
                    myCollider = gameObject.AddComponent<SphereCollider>();
                    myCollider.center = Vector3.up * 0.6f;
                    myCollider.radius = 0.6f;
                    myCollider.sharedMaterial = pMat;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame logic: dialog ticking, edge scrolling while dragging, toy removal, fall recovery,
    /// hunger and growth, ball interest, walk arrival and per-state timers.
    /// </summary>
    private void Update()
    {
        if (dialog != null)
        {
            dialog.Update();
        }

        if (state == AnimalState.Dragging)
        {
            // Within 128 pixels of a screen edge the camera scrolls proportionally. For example,
            // 64 pixels from the right edge gives delta 0.5, so the camera moves 8 units per
            // second.
            if (touch.touch.position.x > Screen.width - 128)
            {
                float delta = (touch.touch.position.x - (Screen.width - 128)) / 128;
                World.instance.camMovement.MovePosition(Time.deltaTime * 16f * delta);
            }
            else if (touch.touch.position.x < 128)
            {
                float delta = (128 - touch.touch.position.x) / 128;
                World.instance.camMovement.MovePosition(-Time.deltaTime * 16f * delta);
            }
        }

        if (state == AnimalState.InToy)
        {
            if (touch != null)
            {
                if (touch.gesture == TouchGesture.Swipe)
                {
                    // Can't remove toilet
                    if (toy.toy_type != ToyType.Toilet)
                    {
                        if (toy.toy_type == ToyType.Bath)
                        {
                            ToyBath bath = toy.GetComponent<ToyBath>();
                            if (bath.IsInteractable())
                            {
                                toy.jump = false;
                                toy.BeginRemove();
                                touch = null;
                            }
                            else
                            {
                                touch = null;
                            }
                        }
                        else
                        {
                            toy.jump = false;
                            toy.BeginRemove();
                            touch = null;
                        }
                    }
                }
            }
        }

        // An animal that falls below -100 is put back at x 0, depth 1, on the ground.
        if (transform.position.y < -100f)
        {
            Vector3 safePos = Vector3.forward * 1f;
            safePos.y = World.instance.GetYFromZ(safePos.z);
            transform.position = safePos;
        }

        if (animalData.lifeType == AnimalLifeTypes.Baby)
        {
            babyHungerTimer += Time.deltaTime;
            // If the animal is busy when the interval expires, the timer keeps running, so the
            // bubble shows as soon as a free state is reached.
            if (babyHungerTimer >= babyHungerTime)
            {
                if (state != AnimalState.InPod
                    && state != AnimalState.InToy
                    && state != AnimalState.PhysicsTakeOver
                    && state != AnimalState.Sleeping)
                {
                    mindBubble.Show((int)MindBubbleState.BabyEat);
                    babyHungerTimer = 0f;
                    babyHungerTime = UnityEngine.Random.Range(minBabyEatTime, maxBabyEatTime);
                }
            }

            if (canGrow)
            {
                babyScale += Time.deltaTime * 10f;
                ScaleBy(babyScale);
                // On reaching full size the animal becomes an adult. The games UI is unlocked, the
                // life type is saved under the type name, and a star burst plays. Because the life
                // type is now Adult, this block stops running.
                if (babyScale >= 0f)
                {
                    babyScale = 0f;
                    lifeType = AnimalLifeTypes.Adult;
                    SavedData.SetInt("GamesUnlocked", 1);
                    World.instance.uiGames.SetActive(true);
                    animalData.lifeType = lifeType;
                    SavedData.SetInt(animalData.type.ToString(), (int)lifeType);
                    Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
                }
            }
        }

        Update2DToggle();

        if (trashTimer > 0f)
        {
            trashTimer -= Time.deltaTime;
        }

        // A ball within 4 units that still has interest time draws an idle or walking animal into
        // a walk toward it.
        if (!interestedInBall)
        {
            if (state == AnimalState.Waiting || state == AnimalState.Walking)
            {
                if (World.instance.ball != null
                    && World.instance.ball.interestTimer > 0f
                    && Vector3.Distance(World.instance.ball.transform.position, transform.position) < 4f)
                {
                    SetWalkstate();
                    interestedInBall = true;
                }
            }
        }
        else
        {
            if (World.instance.ball == null
                || World.instance.ball.interestTimer <= 0
                || Vector3.Distance(World.instance.ball.transform.position, transform.position) >= 4f)
            {
                interestedInBall = false;
            }
            else
            {
                // Steers toward the ball each frame and flips the walk animation only when the
                // horizontal direction changes sign.
                Vector2 start = new Vector2(transform.position.x, transform.position.z);
                Vector2 oldDestination = destination;
                destination = new Vector2(World.instance.ball.transform.position.x, World.instance.ball.transform.position.z);

                Vector2 oldDir = oldDestination - start;
                Vector2 newDir = destination - start;

                if ((oldDir.x > 0f) != (newDir.x > 0f))
                {
                    if (newDir.x < 0f)
                    {
                        PlayAnimation(animList.WalkLeft, true);
                    }
                    else
                    {
                        PlayAnimation(animList.WalkRight, true);
                    }
                }
            }
        }

        // Arrival within 0.3 units picks Walking again (which means a new destination) or Waiting,
        // each with equal chance.
        if (state == AnimalState.Walking)
        {
            if (ignoreCollisionTimer >= 0)
            {
                ignoreCollisionTimer -= Time.deltaTime;
            }
            Vector2 start = new Vector2(transform.position.x, transform.position.z);
            Vector2 destDir = destination - start;
            if (destDir.magnitude <= 0.3f)
            {
                selectRandomState(AnimalState.Walking, AnimalState.Waiting);
            }
        }
        switch (state)
        {
            case AnimalState.WaitingForFood:
                // The animal gives up waiting for food after hungryWaitTime plus
                // hungerDisplayTime.
                hungryWaitTimer -= Time.deltaTime;
                if (hungryWaitTimer <= 0)
                {
                    SetWalkstate();
                }
                break;
            case AnimalState.ShowAffection:
                affectionTimer += Time.deltaTime;
                if (affectionTimer >= affectionTime)
                {
                    SetState(AnimalState.Waiting);
                }
                break;
            case AnimalState.Pooping:
                SetWalkstate();
                break;
            case AnimalState.Waiting:
                // Waiting ends after the 1–3 second wait rolled in onStateStart. Trash is spawned
                // only from this state once trashTimer has run out.
                timer += Time.deltaTime;
                if (timer >= waitTime)
                {
                    selectRandomState(AnimalState.Walking);
                }
                if (trashTimer <= 0f)
                {
                    CreateTrash(false, false);
                }

                break;
            case AnimalState.Dragging:
                // On touch release: the body is handed back to physics with its original mass and
                // a capped throw speed, the state becomes GetBackUp, World is told the animal was
                // released, and the drag flags are cleared.
                if (touch.touch.phase == TouchPhase.Ended)
                {
                    EnableRagdoll();
                    rb.mass = defaultMass;
                    interact_type = InteractionTypes.Drop;
                    Vector3 velocity = rb.velocity;
                    rb.velocity = velocity.normalized * Mathf.Min(velocity.magnitude, maxThrowVelocity);
                    rb.useGravity = true;
                    SetState(AnimalState.GetBackUp);
                    World.OnAnimalRelease(this, touch);
                    touch = null;
                    World.instance.isDraggingObject = false;
                    World.instance.draggingObject = null;
                }
                break;
            case AnimalState.GetBackUp:
                // Requires an exact zero velocity. Landing on "Bottom" in OnCollisionStay also
                // ends GetBackUp.
                if (rb.velocity == Vector3.zero)
                {
                    SetWalkstate();
                }
                break;
            case AnimalState.Eating:
                // Waits for the EatEnd entry registered in onStateStart to complete, then clears
                // it and walks. With baked animation this case does nothing.
                if (!isAnimationBaked)
                {
                    if (animController.trackableEntry != null)
                    {
                        if (animController.trackableEntry.IsComplete)
                        {
                            ResetTrack(animList.TrackEat);
                            animController.trackableEntry = null;
                            SetWalkstate();
                        }
                    }
                }

                break;
            case AnimalState.StopForFood:
                timer += Time.deltaTime;
                if (timer >= waitTime)
                {
                    timer = 0f;
                    selectRandomState(AnimalState.Walking);
                }
                break;
            case AnimalState.Sing:
                // Singing lasts one second before a walk starts.
                timer += Time.deltaTime;
                if (timer >= 1f)
                {
                    timer = 0f;
                    selectRandomState(AnimalState.Walking);
                }
                break;
            case AnimalState.Talking:
                break;
            case AnimalState.InToy:
                break;
            case AnimalState.InPod:
                break;
            case AnimalState.Sleeping:
                break;
            case AnimalState.PhysicsTakeOver:
                break;
            case AnimalState.MidAir:
                break;
            case AnimalState.InBed:
                break;
        }
    }

    /// <summary>
    /// Ignored while the animal is in a toy, in a pod or eating. Otherwise it starts a walk that
    /// keeps this destination instead of a generated one.
    /// </summary>
    public void SetDestination(Vector3 _dest)
    {
        if (state != AnimalState.InToy
            && state != AnimalState.InPod
            && state != AnimalState.Eating)
        {
            destination = new Vector2(_dest.x, _dest.z);

            SetWalkstate(true);
        }
    }

    /// <summary>
    /// Runs the ground check, then per-state physics: walking force, drag following, and recovery
    /// from physics takeover.
    /// </summary>
    private void FixedUpdate()
    {
        if (myCollider != null && !isRagdoll)
        {
            // The probe sphere matches the scaled collider but sits 0.02 lower, so resting contact
            // counts as grounded. Drag then applies only on the ground, letting airborne falls
            // keep their speed.
            Collider[] hitObjects =
                Physics.OverlapSphere(transform.position + myCollider.center * transform.localScale.x + Vector3.down * 0.02f, myCollider.radius * transform.localScale.x, World.instance.groundMask.value);
            isGrounded = hitObjects.Length > 0;
            rb.drag = isGrounded ? moveDrag : 0f;
        }
        else
        {
            isGrounded = false;
        }

        switch (state)
        {
            case AnimalState.Walking:
                // Pushes along the flat direction to the destination with runForce, and only while
                // grounded.
                Vector3 dir = new Vector3(destination.x, 0f, destination.y);
                dir.x -= transform.position.x;
                dir.z -= transform.position.z;
                dir = dir.normalized;
                lastPos = transform.position;
                if (isGrounded)
                {
                    rb.AddForce(dir * runForce, ForceMode.Force);
                }

                break;
            case AnimalState.Dragging:
                UpdatePosition();

                break;
            case AnimalState.PhysicsTakeOver:
                // delayFrame skips exactly one physics step after it is set.
                if (delayFrame)
                {
                    delayFrame = false;
                    return;
                }

                // Once nearly still, the z tilt is eased toward 0. Within 1 degree, rotation is
                // locked and a walk starts.
                if (rb.velocity.magnitude <= 0.02f)
                {
                    rb.angularVelocity = Vector3.zero;
                    transform.eulerAngles = new Vector3(0, 0,
                        Mathf.SmoothDampAngle(transform.eulerAngles.z, 0f, ref rotVal, 0.01f));
                    if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, 0f)) < 1)
                    {
                        DisableRotation();
                        transform.rotation = Quaternion.identity;
                        SetWalkstate();
                    }
                }

                break;
            case AnimalState.MidAir:
                break;
        }

        if (rb != null)
        {
            lastZ = rb.position.z;
        }
    }

    #region Spine

    /// <summary>
    /// The three Spine wrappers below do nothing when animations are baked, so callers need not
    /// check.
    /// </summary>
    public void PlayRandomAnimation(List<SpineAni> ani, bool loop = false)
    {
        if (isAnimationBaked)
        {
            return;
        }
        animController.PlayRandomAni(ani, loop);
    }

    public void PlayAnimation(SpineAni ani, bool loop = false)
    {
        if (isAnimationBaked)
        {
            return;
        }
        animController.PlayAni(ani, loop);
    }

    public void ResetTrack(SpineTrack track)
    {
        if (isAnimationBaked)
        {
            return;
        }
        animController.ResetTrack(track);
    }

    #endregion

    #region AI

    /// <summary>
    /// The end and start hooks both run before state is assigned, so onStateStart still sees the
    /// old value in state. Setting the current state again reruns both hooks; for example,
    /// SetWalkstate while walking picks a new destination. Because ending Eating raises
    /// trashFeedTimes, the poop spawns on the transition out of the third feeding.
    /// </summary>
    public void SetState(AnimalState _state, bool _customWalkDestination = false)
    {
        onStateEnd(state);
        onStateStart(_state, state, _customWalkDestination);
        state = _state;
        if (trashFeedTimes >= 3)
        {
            trashFeedTimes = 0;
            CreateTrash(true);
        }
    }

    /// <summary>
    /// Undoes what the matching start hook set up, such as kinematic bodies, shown bubbles and pod
    /// triggers. It also applies per-state results like the grow-up bubble and the AI sleep meter.
    /// </summary>
    private void onStateEnd(AnimalState oldState)
    {
        switch (oldState)
        {
            case AnimalState.WaitingForFood:
                mindBubble.Hide();
                hungryWaitTimer = 0;
                rb.isKinematic = false;
                break;
            case AnimalState.Talking:
                rb.isKinematic = false;
                ignoreCollisionTimer = ignoreCollisionTime;
                break;
            case AnimalState.Eating:
                rb.isKinematic = false;
                if (animalData.lifeType == AnimalLifeTypes.Baby)
                {
                    // After babyFeedCount feedings, each meal's end shows the grow-up bubble.
                    if (babyFeedCounter >= babyFeedCount)
                    {
                        mindBubble.Show((int)MindBubbleState.Growup, 0f, false);
                    }
                }
                trashFeedTimes++;
                break;
            case AnimalState.InPod:
                myCollider.isTrigger = false;
                break;
            case AnimalState.InBed:
                animalAI.IncreaseMeter(AIInteractionType.Sleep);
                break;
        }
    }

    /// <summary>
    /// Sets up animations, physics mode and timers for the state being entered. The movement
    /// track's time scale is reset to 1 on every transition, and only Walking raises it again.
    /// </summary>
    private void onStateStart(AnimalState newState, AnimalState oldState, bool _customDir = false)
    {
        if (!isAnimationBaked)
        {
            animList.TrackMovement.setTimeScale(1f);
        }
        switch (newState)
        {
            case AnimalState.StopForFood:
                timer = 0f;
                PlayAnimation(animList.Idle, true);
                PlayAnimation(animList.Neutral, true);
                rb.isKinematic = true;
                break;
            case AnimalState.Sing:
                timer = 0f;
                PlayAnimation(animList.Idle, true);
                PlayAnimation(animList.Talk, true);
                rb.isKinematic = true;
                break;
            case AnimalState.WaitingForFood:
                PlayAnimation(animList.Idle, true);
                PlayAnimation(animList.Neutral, true);
                hungryWaitTimer = hungryWaitTime + hungerDisplayTime;
                rb.isKinematic = true;
                break;
            case AnimalState.ShowAffection:
                PlayAnimation(animList.InLove, false);
                rb.isKinematic = true;
                break;
            case AnimalState.Talking:
                rb.isKinematic = true;
                ignoreCollisionTimer = ignoreCollisionTime;
                checkForObjectsInPath = true;
                break;
            case AnimalState.Walking:
                interact_type = InteractionTypes.None;
                lastPos = start = transform.position;
                // A generated destination is replaced by a clear-path one when the last walk
                // stalled or the animal was talking.
                if (!_customDir)
                {
                    destination = World.newDestinationForAnimal(this);
                    if (checkForObjectsInPath)
                    {
                        destination = World.newDestinationWithClearPath(this);
                        checkForObjectsInPath = false;
                    }
                }

                timer = 0f;
                // Walk speed is random between 1 and 2. For example, with speed 1.6 and moveForce
                // 1, runForce is 1.6 and the walk animation plays at 2.4 times speed.
                float speed = UnityEngine.Random.Range(1f, 2f);
                runForce = moveForce * speed;
                if (!isAnimationBaked)
                {
                    animList.TrackMovement.setTimeScale(speed * 1.5f);
                }
                // Every walk forces 3D physics back on before the body is made non-kinematic.
                Toggle2DPhysics(false);
                rb.isKinematic = false;

                // Only the x part of this difference is used, to pick the left or right walk
                // animation.
                if ((destination - start).x < 0)
                {
                    PlayAnimation(animList.WalkLeft, true);
                }
                else
                {
                    PlayAnimation(animList.WalkRight, true);
                }

                PlayAnimation(animList.Neutral, true);
                break;
            case AnimalState.Waiting:
                rb.isKinematic = true;
                timer = 0f;
                waitTime = UnityEngine.Random.Range(1f, 3f);
                ResetTrack(animList.TrackMovement);
                PlayRandomAnimation(animList.actionCommunicationEmotions, true);

                // A newly waiting animal ignores collisions for a third of the usual time.
                ignoreCollisionTimer = ignoreCollisionTime / 3;
                break;
            case AnimalState.Dragging:
                SoundController.instance.PlaySound(Sounds.AnimalPickup, 2f);
                PlayAnimation(animList.Surprise);
                if (!isAnimationBaked)
                {
                    animController.AddToPlaySequence(animList.Neutral, false);
                }

                // Zeroing the ignore timer lets a dragged animal's contacts with others register
                // immediately. A non-kinematic body without gravity follows the velocity that
                // UpdatePosition sets.
                ignoreCollisionTimer = 0;
                PlayAnimation(animList.InTheAir, true);
                rb.useGravity = false;
                rb.isKinematic = false;
                break;
            case AnimalState.MidAir:
                PlayAnimation(animList.InTheAir, true);
                rb.useGravity = false;
                rb.isKinematic = false;
                break;
            case AnimalState.Eating:
                if (animalData.lifeType == AnimalLifeTypes.Baby)
                {
                    // Each baby meal is counted and saved right away, and the baby hunger interval
                    // restarts.
                    babyFeedCounter++;
                    babyHungerTimer = 0f;
                    SavedData.SetInt("babyFeedCounter" + animalData.id, babyFeedCounter);
                }
                adultHungerTimer = 0f;
                mindBubble.Show((int)MindBubbleState.AdultEat);
                ResetTrack(animList.TrackEmotion);
                ResetTrack(animList.TrackMovement);
                PlayAnimation(animList.EatStart);
                PlayAnimation(animList.Chew, true);
                SoundController.instance.PlaySound(Sounds.AnimalChewing, 1f, true, transform.position.x, 0f);
                
                if (!isAnimationBaked)
                {
                    animController.AddToPlaySequence(animList.Eat);
                    // The queued EatEnd entry is tracked so Update can tell when the eating
                    // sequence has finished.
                    animController.TrackEntry(animController.AddToPlaySequence(animList.EatEnd));
                }

                rb.isKinematic = true;
                break;
            case AnimalState.InPod:
                ResetTrack(animList.TrackMovement);
                ResetTrack(animList.TrackEmotion);
                if (!isAnimationBaked)
                {
                    animController.AddToPlaySequence(animList.Neutral, true);
                }
                PlayAnimation(animList.Idle, true);
                break;
            case AnimalState.Sleeping:
                PlayAnimation(animList.Lay, true);
                PlayAnimation(animList.EyesClose);
                break;
            case AnimalState.GetBackUp:
                break;
            case AnimalState.Running:
                break;
            case AnimalState.InToy:
                break;
            case AnimalState.PhysicsTakeOver:
                break;
            case AnimalState.Pooping:
                break;
            case AnimalState.InBed:
                break;
        }
    }

    /// <summary>
    /// Each listed state is equally likely. The caller must pass at least one state.
    /// </summary>
    public void selectRandomState(params AnimalState[] states)
    {
        SetState(states[UnityEngine.Random.Range(0, states.Length)]);
    }

    /// <summary>
    /// While touching "Bottom", an animal getting back up starts walking with a drop sound and puff
    /// effect. A ragdoll has its depth motion cancelled, and a walk that has nearly stopped against
    /// something re-routes along a clear path.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (state == AnimalState.GetBackUp)
        {
            if (collision.gameObject.CompareTag("Bottom"))
            {
                SetWalkstate();
                SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x, 0f);
                Instantiate(World.instance.poofFX).transform.position = transform.position;
            }
        }

        if (isRagdoll)
        {
            if (collision.gameObject.CompareTag("Bottom"))
            {
                Vector3 velocity = rb.velocity;
                velocity.z = 0f;
                rb.velocity = velocity;
                Vector3 position = rb.position;
                position.z = lastZ;
                rb.position = position;
            }
        }

        if (state == AnimalState.Walking)
        {
            if (rb.velocity.magnitude <= 0.1)
            {
                checkForObjectsInPath = true;
                SetWalkstate();
            }
        }
    }

    /// <summary>
    /// Shorthand for entering Walking; pass true to keep the destination already set.
    /// </summary>
    public void SetWalkstate(bool _customDir = false)
    {
        SetState(AnimalState.Walking, _customDir);
    }

    /// <summary>
    /// An animal waiting inside a "NoStanding" zone is sent walking, with collisions ignored for
    /// half the usual time.
    /// </summary>
    private void OnTriggerStay(Collider collision)
    {
        if (state == AnimalState.Waiting)
        {
            if (collision.gameObject.CompareTag("NoStanding"))
            {
                ignoreCollisionTimer = ignoreCollisionTime / 2;
                SetWalkstate();
            }
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("NoStanding"))
        {
            ignoreCollisionTimer = ignoreCollisionTime / 2;
        }
    }

    /// <summary>
    /// Leaving a "NoStanding" zone ends the ignore window at once.
    /// </summary>
    private void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.CompareTag("NoStanding"))
        {
            ignoreCollisionTimer = 0f;
        }
    }

    /// <summary>
    /// Ragdoll correction, the pain reaction and the mid-air landing run before the ignore-timer
    /// and PhysicsTakeOver checks. Bounds and animal contacts are handled only when neither check
    /// returns early.
    /// </summary>
    private void OnCollisionEnter(Collision hit)
    {
        if (isRagdoll)
        {
            if (hit.gameObject.CompareTag("Bottom"))
            {
                Vector3 velocity = rb.velocity;
                velocity.z = 0f;
                rb.velocity = velocity;
                Vector3 position = rb.position;
                position.z = lastZ;
                rb.position = position;
            }
        }

        if (state == AnimalState.GetBackUp)
        {
            if (hit.gameObject.tag == "Animal")
            {
                SoundController.instance.PlaySound(Sounds.AnimalOuch);
                Instantiate(World.instance.poofFX).transform.position = transform.position;
            }
        }

        if (state == AnimalState.MidAir)
        {
            if (hit.gameObject.CompareTag("Bottom"))
            {
                SetWalkstate();
                SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x, 0f);
                return;
            }
        }

        if (ignoreCollisionTimer > 0f)
        {
            return;
        }

        if (state == AnimalState.PhysicsTakeOver)
        {
            return;
        }

        // Touching bounds while walking picks a fresh destination.
        if (hit.gameObject.tag == "Bounds")
        {
            if (state == AnimalState.Walking)
            {
                SetWalkstate();
            }
        }

        // Animal contacts matter only when both animals are inside the camera area. Two idle or
        // walking animals try to communicate, while a dragged animal hitting an idle one makes
        // both play a collision emotion.
        if (hit.gameObject.tag == "Animal")
        {
            if (World.ObjIsInCameraArea(gameObject) && World.ObjIsInCameraArea(hit.gameObject))
            {
                AnimalBehaviour ab = hit.gameObject.GetComponent<AnimalBehaviour>();
                if (state == AnimalState.Waiting || state == AnimalState.Walking)
                {
                    if (ab.state == AnimalState.Waiting || ab.state == AnimalState.Walking)
                    {
                        float angle = Vector3.Angle(ab.transform.position - transform.position, Vector3.right);
                        BeginCommunication(this, ab, angle);
                    }
                }
                else if (state == AnimalState.Dragging)
                {
                    if (ab.state == AnimalState.Waiting || ab.state == AnimalState.Walking)
                    {
                        AnimalCollision();
                        ab.AnimalCollision();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if either animal cannot interact. A dialog is stored on this animal when the
    /// angle falls outside 30–150 degrees. For example, an animal directly to the right gives 0
    /// degrees, which starts a dialog, while one straight along depth gives 90 degrees, which gives
    /// emoji only.
    /// </summary>
    private void BeginCommunication(AnimalBehaviour _animal1, AnimalBehaviour _animal2, float _angle)
    {
        if (!_animal1.CanInteract() || !_animal2.CanInteract())
        {
            return;
        }

        if (_angle < minCommunicateAngle || _angle > maxCommunicateAngle)
        {
            dialog = new AnimalDialog();
            dialog.Init(_animal1, _animal2, _angle);
            return;
        }
        else
        {
            // Only emoji communication
            _animal1.AnimalCollision();
            _animal2.AnimalCollision();
        }
    }

    /// <summary>
    /// Plays a random collision emotion, then queues a return to the Neutral loop when not baked.
    /// </summary>
    public void AnimalCollision()
    {
        PlayRandomAnimation(animList.actionOnCollisionEmotions);
        if (!isAnimationBaked)
        {
            animController.AddToPlaySequence(animList.Neutral, true);
        }
    }

    /// <summary>
    /// Plays the communication emotion on the other animal's controller, using this animal's track
    /// and emotion lists.
    /// </summary>
    public void CommunicateEmoji(AnimalBehaviour _animal)
    {
        _animal.ResetTrack(animList.TrackMovement);
        _animal.PlayRandomAnimation(animList.actionCommunicationEmotions, false);
        if (!_animal.isAnimationBaked)
        {
            _animal.animController.AddToPlaySequence(animList.Neutral, true);
        }
    }

    /// <summary>
    /// Enters Talking, which makes the body kinematic and sets a clear-path walk for when talking
    /// ends.
    /// </summary>
    public void interactWithOtherAnimal(AnimalBehaviour other)
    {
        SetState(AnimalState.Talking);
    }

    /// <summary>
    /// World x and z as a flat 2D point.
    /// </summary>
    public Vector2 GetTopDownPosition()
    {
        return new Vector2(transform.position.x, transform.position.z);
    }

    /// <summary>
    /// Checks run in order. A working machine with this animal in its pod ignores the touch; an
    /// offered grow-up starts growing instead of dragging; toys get the touch while the animal is
    /// in one. Only the listed states start a drag, so InToy never does.
    /// </summary>
    public void OnTouch(DorvaraTouch _touch)
    {
        if (IsMachineWorking())
        {
            return;
        }

        if (CanGrowUp())
        {
            canGrow = true;
            mindBubble.Hide();
            return;
        }

        if (state == AnimalState.InToy)
        {
            touch = _touch;
            if (toy != null)
            {
                toy.OnTouch(_touch);
            }
        }

        List<AnimalState> acceptedStates = new List<AnimalState>();
        acceptedStates.Add(AnimalState.MidAir);
        acceptedStates.Add(AnimalState.Walking);
        acceptedStates.Add(AnimalState.Waiting);
        acceptedStates.Add(AnimalState.GetBackUp);
        acceptedStates.Add(AnimalState.InPod);
        acceptedStates.Add(AnimalState.Talking);
        acceptedStates.Add(AnimalState.WaitingForFood);
        if (acceptedStates.Contains(state))
        {
            coolDownTimer.Reset();
            touch = _touch;
            interact_type = InteractionTypes.None;
            SetState(AnimalState.Dragging);
            World.instance.isDraggingObject = true;
            World.instance.draggingObject = gameObject;
        }
    }

    /// <summary>
    /// Returns true only when a machine exists, this animal is in a pod, and the machine is
    /// working.
    /// </summary>
    private bool IsMachineWorking()
    {
        bool isWorking = false;
        if (World.instance.machine == null)
        {
            return isWorking;
        }

        if (state == AnimalState.InPod && World.instance.machine.working == true)
        {
            isWorking = true;
        }

        return isWorking;
    }

    /// <summary>
    /// Returns true only when a mind bubble exists, is showing and reports that it offers growing
    /// up.
    /// </summary>
    private bool CanGrowUp()
    {
        bool canGrowUp = false;
        if (mindBubble != null && mindBubble.IsShowing() && mindBubble.CanGrowUp())
        {
            canGrowUp = true;
        }

        return canGrowUp;
    }
    #endregion
}
