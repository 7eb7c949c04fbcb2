/*
 * Runs a two-pod breeding machine. Animals are placed in pods, and the pair's types are looked up
 * in MatchingScheme to show a correct or wrong result. BeginMatching starts a timed run only on a
 * correct result, and it saves the run to CalneNor.SavedData keys so that Start can restore the
 * pods and a running job after a reload. Each frame, Update clears a pod whose animal has left the
 * InPod state. Once workingTime has passed, FinishMatchingSequence releases both animals, spawns
 * an egg of the result type, updates save counters and returns to idle.
 */
using UnityEngine;
using Spine.Unity;

public class Machine : MonoBehaviour
{
    public Timer timer;
    /// <summary>
    /// Snap points that pod occupants are moved to; each carries a BoxCollider2D that stays
    /// disabled while its pod is occupied and is re-enabled when the animal leaves or the run
    /// finishes.
    /// </summary>
    public Transform pod1Snap;
    public Transform pod2Snap;
    public Transform transformClouds;

    // ANIMAL DATA
    AnimalBehaviour animal1;
    /// <summary>
    /// Pod occupants, where null means empty; displayResult, BeginMatching and Update's run
    /// progress all require both to be set.
    /// </summary>
    AnimalBehaviour animal2;

    // SEQUENCES
    public AnimationReferenceAsset machineIdle;
    public AnimationReferenceAsset machineIdleQuestionMark;
    public AnimationReferenceAsset machineCorrect;
    public AnimationReferenceAsset machineWrong;
    public AnimationReferenceAsset machineProcessing;

    /// <summary>
    /// Handles returned by animator.AddRef in InitAnimations; they stay null until Start has called
    /// it, so PlayAni calls depend on Start having run.
    /// </summary>
    SpineAni machineIdleAni;
    SpineAni machineIdleQuestionMarkAni;
    SpineAni machineCorrectAni;
    SpineAni machineWrongAni;
    SpineAni machineProcessingAni;

    // REFERENCES
    public SkeletonAnimation machineSpineObj;

    SpineAnimationsController animator;


    /// <summary>
    /// Set to Correct or Wrong by displayResult and back to Waiting once a run starts;
    /// BeginMatching only starts a run on Correct.
    /// </summary>
    [HideInInspector]
    public MachineResults result;

    /// <summary>
    /// Last type returned by TryMatch; FinishMatchingSequence spawns the egg from it, so it must
    /// still hold the pair's result when the run ends.
    /// </summary>
    AnimalTypes matchingResult;

    float cloudsHideTimer;

    public Hint tapHint;

    public PopupMatchingHint matchingHint;

    /// <summary>
    /// True from a started or restored run until FinishMatchingSequence.
    /// </summary>
    public bool working;

    float workingTimer;
    /// <summary>
    /// workingTimer only accumulates while working with both pods full; with workingTime 2 a run
    /// completes after two seconds of that.
    /// </summary>
    float workingTime = 2.0f;

    float cooldownTime = 2.0f;
    float cooldownTimer = 2.0f;

    /// <summary>
    /// After a finish, cooldown blocks another finish until Update has counted cooldownTimer down
    /// and refilled it.
    /// </summary>
    bool cooldown;

    // Use this for initialization
    void Start()
    {
        // Find the perfect height

        Vector3 pos = transform.position;
        // Places the machine at the ground height World derives from its depth, keeping x and z
        // unchanged.
        pos.y = World.instance.GetYFromZ(pos.z);
        transform.position = pos;


        result = MachineResults.Waiting;
        // The skeleton must be initialized before InitAnimations wraps it and before displayResult
        // sets attachments on it.
        machineSpineObj.Initialize(false);
        InitAnimations();
        transformClouds.gameObject.SetActive(false);

        // A flag of 1 means a run was in progress at the last save; StartTimer writes it with both
        // animal IDs and FinishMatchingSequence clears it.
        if(CalneNor.SavedData.GetInt("MatchingMachineActive",0) == 1) {
            animal1 = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("MatchingAnimal1", 0));
            animal2 = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("MatchingAnimal2", 0));
            // The run resumes only if both saved IDs still resolve to animals; an ID that is not
            // found leaves its pod empty and the machine not working.
            working = animal1 != null && animal2 != null;
            if (animal1 != null)
            {
                putAnimalInPod1(animal1);
            }

            if (animal2 != null)
            {
                putAnimalInPod2(animal2);
            }
            // This call also covers the case where neither animal was found, which clears the egg
            // attachment and plays the idle animation.
            displayResult();
        }
        else {

            timer.Hide();
        }

        // Overrides whatever displayResult played: a resumed run shows the processing loop, and
        // otherwise the machine idles.
        if (working)
        {
            animator.PlayAni(machineProcessingAni, true);
        }
        else
        {
            SetMachineIdleAnim();
        }
    }
    /// <summary>
    /// Wraps the skeleton in a SpineAnimationsController and registers each sequence, keeping the
    /// returned handles for PlayAni.
    /// </summary>
    void InitAnimations() {
        animator = new SpineAnimationsController(machineSpineObj);
        machineIdleAni = animator.AddRef(machineIdle);
        machineIdleQuestionMarkAni = animator.AddRef(machineIdleQuestionMark);
        machineCorrectAni = animator.AddRef(machineCorrect);
        machineWrongAni = animator.AddRef(machineWrong);
        machineProcessingAni = animator.AddRef(machineProcessing);


    }

    public Vector3 getPod1Pos()
    {
        return pod1Snap.transform.position;
    }

    public Vector3 getPod2Pos()
    {
        return pod2Snap.transform.position;
    }

    public bool isPod1Ocupied()
    {
        return animal1 != null;
    }

    public bool isPod2Ocupied()
    {
        return animal2 != null;
    }

    /// <summary>
    /// Moves the animal onto the snap and re-evaluates the pair. It then disables the pod collider
    /// so nothing else is dropped in, and records the pod on the animal so that Update and the
    /// finish step can re-enable that collider.
    /// </summary>
    public void putAnimalInPod1(AnimalBehaviour animal)
    {
        animal1 = animal;
        animal.PutInside(getPod1Pos());
        displayResult();
        this.pod1Snap.GetComponent<BoxCollider2D>().enabled = false;
        animal.machinePod = this.pod1Snap.gameObject;
        SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x, 0f);
    }

    public void putAnimalInPod2(AnimalBehaviour animal)
    {
        // Pod 2 makes the body kinematic before moving it; the finish step turns kinematic off for
        // both animals.
        animal.rb.isKinematic = true;
        animal2 = animal;
        animal.PutInside(getPod2Pos());
        displayResult();
        this.pod2Snap.GetComponent<BoxCollider2D>().enabled = false;
        animal.machinePod = this.pod2Snap.gameObject;
        SoundController.instance.PlaySound(Sounds.AnimalDrop, 1f, true, transform.position.x, 0f);
    }

    public void OnTouch(DorvaraTouch _touch)
    {
       
    }

    /// <summary>
    /// With both pods full, a recipe whose result type does not yet exist in World shows that egg
    /// and gives Correct, while no recipe or an existing result gives Wrong. For example, a recipe
    /// pair producing dragon with no dragon in World gives Correct. With a pod empty, it clears the
    /// egg and idles.
    /// </summary>
    void displayResult()
    {
        if (animal1 != null && animal2 != null)
        {
            matchingResult = MatchingScheme.instance.TryMatch(animal1.animalData.type, animal2.animalData.type);

            if (matchingResult != AnimalTypes.None)
            {
                if (World.instance.AnimalExists(matchingResult) == false)
                {
                    // The attachment is looked up by the enum's name, so the "eggs" slot needs an
                    // attachment named exactly like each result type.
                    machineSpineObj.skeleton.SetAttachment("eggs", matchingResult.ToString());

                    SetResultCorrect();
                }
                else
                {
                    SetResultWrong();
                }

                return;
            }
            else
            {
                SetResultWrong();
                return;
            }
        }
        else
        {
            // Null removes whichever egg attachment was shown.
            machineSpineObj.skeleton.SetAttachment("eggs", null);
            // result keeps its earlier value here, but BeginMatching still refuses to start
            // because it checks both pods first.
            SetMachineIdleAnim();
            return;
        }
    }

    /// <summary>
    /// Shows the question-mark idle only when no required match is available but an optional one
    /// is; every other case plays the plain idle.
    /// </summary>
    public void SetMachineIdleAnim() {
        if (matchingHint.CanMatch() == false)
        {
            if (matchingHint.CanMatchOptional())
            {
                animator.PlayAni(machineIdleQuestionMarkAni, true);
            }
            else {
                animator.PlayAni(machineIdleAni, true);
            }
        }
        else
        {
            animator.PlayAni(machineIdleAni, true);
        }
    }

    /// <summary>
    /// Plays the looping wrong animation and, only for an optional-hint popup, offers the hint
    /// immediately.
    /// </summary>
    void SetResultWrong()
    {
        animator.PlayAni(machineWrongAni, true);

        result = MachineResults.Wrong;

        SoundController.instance.PlaySound(Sounds.MachineNegative);

        if (matchingHint.popupType == PopupType.OptionalHint)
        {
            matchingHint.TryShowHint();
        }
    }

    void SetResultCorrect()
    {
        animator.PlayAni(machineCorrectAni, true);

        result = MachineResults.Correct;

        SoundController.instance.PlaySound(Sounds.MachineApprove);
    }

    /// <summary>
    /// Ignored while a run is active. A Correct pair locks both animals' touch colliders, saves the
    /// run and sets working, and Update finishes it later. Any other case asks for the hint, first
    /// moving it out of CoolDown so an explicit press is not held back.
    /// </summary>
    public void BeginMatching()
    {
        if(working == true) {
            return;
        }

        if (animal1 != null && animal2 != null)
        {
            if (result == MachineResults.Correct)
            {
                animal1.touchableCollider.enabled = false;
                animal2.touchableCollider.enabled = false;
                StartTimer();
                // result returns to Waiting during the run, while matchingResult keeps the egg
                // type for FinishMatchingSequence.
                result = MachineResults.Waiting;

                working = true;

                SoundController.instance.PlaySound(Sounds.MachineClick);

                SoundController.instance.PlaySound(Sounds.MachineWorking);
            }
            else {

                if (matchingHint.state == PopupState.CoolDown) {
                    matchingHint.state = PopupState.Inactive;
                }
                matchingHint.TryShowHint();
            }

        }
        else
        {
            if (matchingHint.state == PopupState.CoolDown)
            {
                matchingHint.state = PopupState.Inactive;
            }
            matchingHint.TryShowHint();
        }
    }

    /// <summary>
    /// Switches to the processing loop and persists the flag and both animal IDs, which is exactly
    /// what Start reads to resume.
    /// </summary>
    void StartTimer()
    {
        if (animal1 != null && animal2 != null)
        {
            animator.PlayAni(machineProcessingAni, true);
        
            CalneNor.SavedData.SetInt("MatchingMachineActive", 1);
            CalneNor.SavedData.SetInt("MatchingAnimal1", animal1.animalData.id);
            CalneNor.SavedData.SetInt("MatchingAnimal2", animal2.animalData.id);
            matchingHint.Hide();
        }
    }

    /// <summary>
    /// Clears only the pod 1 reference; the pod collider and pod 2 are left as they are.
    /// </summary>
    public void Remove()
    {
        animal1 = null;
    }

    /// <summary>
    /// Each frame runs the cooldown countdown first, then the pod departure checks, then run
    /// progress.
    /// </summary>
    private void Update()
    {
        if (cooldown) {
            // With cooldownTime 2, about two seconds of frames bring the timer to zero or below;
            // cooldown then ends and the timer is refilled for the next finish.
            if (cooldownTimer <= 0) {
                cooldown = false;
                cooldownTimer = cooldownTime;
            }
            cooldownTimer -= Time.deltaTime;
        }

        if (animal1 != null)
        {
            // An occupant no longer InPod frees its pod: the collider is re-enabled through
            // machinePod, the slot is cleared and the display re-evaluated.
            if (animal1.state != AnimalState.InPod)
            {
                animal1.machinePod.GetComponent<BoxCollider2D>().enabled = true;
                animal1 = null;

                displayResult();
            }
        }

        if (animal2 != null)
        {
            if (animal2.state != AnimalState.InPod)
            {
                animal2.machinePod.GetComponent<BoxCollider2D>().enabled = true;
                animal2 = null;

                displayResult();
            }
        }

        // The run only advances while both animals remain; if one leaves, workingTimer pauses at
        // its current value.
        if (animal1 != null && animal2 != null)
        {
            if (working == true)
            {
                workingTimer += Time.deltaTime;
            }
            // For example, a run started at t=0 finishes on the first frame where the accumulated
            // time reaches 2 s, unless an earlier finish's cooldown is still running.
            if (working == true && workingTimer >= workingTime && !cooldown)
            {
                FinishMatchingSequence();
                cooldown = true;

            }
        }
    }

    /// <summary>
    /// Releases both animals back to walking with physics, then spawns an egg for matchingResult
    /// and persists the counters.
    /// </summary>
    void FinishMatchingSequence() {
        workingTimer = 0;
        matchingHint.BeginCoolDown();
        animal1.machinePod.GetComponent<BoxCollider2D>().enabled = true;
        animal2.machinePod.GetComponent<BoxCollider2D>().enabled = true;

        animal1.touchableCollider.enabled = true;
        animal2.touchableCollider.enabled = true;

        animal1.SetState(AnimalState.Walking);
        animal2.SetState(AnimalState.Walking);

        animal1.myCollider.enabled = true;
        animal1.rb.useGravity = true;
        animal1.rb.isKinematic = false;

        animal2.myCollider.enabled = true;
        animal2.rb.isKinematic = false;
        animal2.rb.useGravity = true;
        // The slots are cleared after their colliders were re-enabled, so Update's departure check
        // does not run again for these walking animals.
        animal1 = animal2 = null;

        // The egg spawns at World's egg x, at a fixed depth of -0.5 and at the ground height for
        // that depth.
        Vector3 pos = transform.position;
        pos.x = World.instance.GetEggXPos();
        pos.z = -0.5f;
        pos.y = World.instance.GetYFromZ(pos.z);
        AnimalData data = new AnimalData();
        data.Init(matchingResult, AnimalLifeTypes.Egg);
        // For example, with animalId 7 this saves the type's "Number" key as 7, gives the egg id 7
        // and stores AnimalId as 8.
        CalneNor.SavedData.SetInt(matchingResult.ToString() + "Number", World.instance.animalId);
        data.id = World.instance.animalId++;
        CalneNor.SavedData.SetInt("AnimalId", World.instance.animalId);

        // These two result types also set shop flags in the save data.
        if(matchingResult == AnimalTypes.dragon) {
            CalneNor.SavedData.SetInt("ShopDragon", 1);
        }
        if (matchingResult == AnimalTypes.unicat) {
            CalneNor.SavedData.SetInt("ShopUnicat", 1);
        }

        GameObject animalObject = Instantiate(World.instance.prefabAnimalBaby, pos, Quaternion.identity, World.instance.gameParent);
        AnimalBabyBehaviour animal = animalObject.GetComponent<AnimalBabyBehaviour>();
        animal.SetAnimalData(data);

        // Clearing MatchingMachineActive stops Start from resuming this run, and MatchingCount
        // counts finished runs.
        working = false;
        SetMachineIdleAnim();
        CalneNor.SavedData.SetInt("MatchingMachineActive", 0);
        CalneNor.SavedData.SetInt("MatchingCount", CalneNor.SavedData.GetInt("MatchingCount", 0) + 1);

        matchingHint.TryShowHint();
    }
}
