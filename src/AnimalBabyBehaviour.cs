/*
 * Moves a baby pet through its egg and newborn stages, then replaces it with an adult animal.
 * Start restores the saved counters, state and status for the animal id. It then calls Init, which
 * turns on the Spine skeleton for the current life type, and Init ends with ChangeType, which
 * starts or resumes the egg hatch timer. Every frame, Update advances the egg (timer, cracking,
 * hatching) or the newborn's eat–sleep cycle through ChangeStatus and ChangeState, and both of
 * those save their value so a reload resumes at the same point. OnTouch feeds taps into the same
 * flow: cracking a ready egg, or turning a grown newborn into an adult.
 */
using UnityEngine;
using System;
using Spine.Unity;
using TORVILOR;
using CalneNor;
using DG.Tweening;
using System.Collections.Generic;

public class AnimalBabyBehaviour : MonoBehaviour
{

    /// <summary>
    /// Current activity (Idle, Eat, Sleep, Hungry). Start loads it from "babyStatus"+id and
    /// ChangeStatus changes it after that.
    /// </summary>
    public AnimalBabyStatus status;


    /// <summary>
    /// Progress state (ShowAffection, CanInteract, CanGrow), saved under "babyState"+id. Update and
    /// OnTouch branch on it separately for each life type.
    /// </summary>
    AnimalBabyState state;
    /// <summary>
    /// Phase within the newborn's meal cycle. While it is None, Update stops counting down
    /// eatStateTimer.
    /// </summary>
    AnimalBabyEatState eatState;

    public AnimalData animalData;
    /// <summary>
    /// Copied from animalData in Init. It chooses the branch taken in Init, ChangeStatus,
    /// ChangeType, OnTouch and Update.
    /// </summary>
    AnimalLifeTypes lifeType;

    public AudioSource source;

    /// <summary>
    /// Seconds left in the current meal phase: 6 when eating or sleeping starts, 2 for the
    /// eating-end clip.
    /// </summary>
    float eatStateTimer;
    /// <summary>
    /// Counts down only while eatState is Sleep, and is reset to sleepTime each time Sleep status
    /// begins.
    /// </summary>
    float sleepStateTimer;
    /// <summary>
    /// Hatch countdown for the egg. ChangeType starts or resumes it, and Update hides it once
    /// IsDone reports true.
    /// </summary>
    public Timer timer;

    float hatchTimer;
    float eggHintTimer;
    /// <summary>
    /// Taps a ready egg needs before it hatches. It is also the highest crack attachment number
    /// shown.
    /// </summary>
    public int tapToHatchCount;
    /// <summary>
    /// Saved as "tapToHatchCounter"+id, so the cracks shown survive a reload.
    /// </summary>
    int tapToHatchCounter;
    /// <summary>
    /// Lets at most one tap every 0.5 s add to the counter. Update counts it down.
    /// </summary>
    float tapToHatchCooldown;
    /// <summary>
    /// Meals the newborn needs before it can grow. Init overwrites it from World.newbornInfo in the
    /// Newborn branch.
    /// </summary>
    public int feedToGrowCount;
    /// <summary>
    /// Goes up when an Eat status begins that was not restored at load, and is saved as
    /// "feedToGrowCounter"+id.
    /// </summary>
    int feedToGrowCounter;

    //VARIABLE STUFF
    #region Variable Stuffs
    //egg stuff
    public SkeletonAnimation eggSpine;
    public AnimationReferenceAsset eggIdle;
    public AnimationReferenceAsset eggHatch;

    /// <summary>
    /// Handles returned by AddRef; they are later passed to PlayAni.
    /// </summary>
    SpineAni eggIdleAni;
    SpineAni eggHatchAni;

    //newborn stuff
    public SkeletonAnimation newbornSpine;
    public AnimationReferenceAsset newbornAwake;
    public AnimationReferenceAsset newbornEat;
    public AnimationReferenceAsset newbornSleep;
    public AnimationReferenceAsset newbornEatEnd;
    public AnimationReferenceAsset newbornSleepEnd;

    SpineAni newbornAwakeAni;
    SpineAni newbornEatAni;
    SpineAni newbornSleepAni;
    SpineAni newbornEatEndAni;
    SpineAni newbornSleepEndAni;

    //Misc Variables
    SkeletonAnimation currentSpineObj;
    SpineAnimationsController eggAnimator;
    SpineAnimationsController newbornAnimator;

    /// <summary>
    /// Init sets this to animalData.type's name before SetSkin, so the skin used is the one named
    /// after the animal type.
    /// </summary>
    [SpineSkin(dataField = "skeletonDataAsset")]
    string skinName = "default";

    public float minEatTime;
    public float maxEatTime;
    /// <summary>
    /// Length of a sleep in seconds, and also the delay before the sleep-end clip is queued.
    /// </summary>
    public float sleepTime;
    /// <summary>
    /// Seconds spent in ShowAffection before the newborn becomes CanInteract and Hungry.
    /// </summary>
    public float affectionTime = 3f;

    public ParticleSystem FXStarExplosion;

    public GameObject prefabFXEgg;
    public MindBubble mindBubble;

    float affectionTimer;
    public Hint tapHint;

    /// <summary>
    /// Prefix for the saved doubleSkipTime of each animal id.
    /// </summary>
    string doubleSkipKey = "doubleSkip";
    #endregion

    /// <summary>
    /// Matches the Add in Awake.
    /// </summary>
    private void OnDestroy()
    {
        World.instance.babyAnimals.Remove(this);
    }
    // Use this for initialization
    void Awake()
    {

        // Starts at zero scale; Update grows it to full size.
        World.instance.babyAnimals.Add(this);
        transform.localScale = Vector3.zero;
    }
    
    
    /// <summary>
    /// Starts at 0 and rises by 4 per second in Update, so the pop-in lasts 0.25 s (about 15 frames
    /// at 60 fps).
    /// </summary>
    float scale;
    /// <summary>
    /// Track entry of the hatch clip. Update replays the clip when it completes, so a ready egg
    /// keeps jumping.
    /// </summary>
    Spine.TrackEntry eggJump;
    /// <summary>
    /// The order of steps matters. The animators and clip handles must exist before Init plays
    /// anything, and animalData must be non-null before the id-keyed SavedData reads.
    /// </summary>
    void Start()
    {
        World.instance.newborns.Add(this);
        status = AnimalBabyStatus.Idle;
        //Setup each animations

        //egg
        eggAnimator = new SpineAnimationsController(eggSpine);
        eggSpine.Initialize(false);
        InitEggAnimations();

        //newborn
        newbornAnimator = new SpineAnimationsController(newbornSpine);
        newbornSpine.Initialize(false);
        InitNewbornAnimations();

        // Puts y at the ground height World derives from z.
        Vector3 pos = transform.position;
        pos.y = World.instance.GetYFromZ(pos.z);
        transform.position = pos;
        //empty animal data check
        if (animalData == null)
        {
            AnimalData animalDataInit = new AnimalData();


            animalDataInit.Init(AnimalTypes.cat, AnimalLifeTypes.Egg);

            animalDataInit.id = SavedData.GetInt("catNumber", 0);
            SetAnimalData(animalDataInit);
        }


        tapToHatchCounter = SavedData.GetInt("tapToHatchCounter" + animalData.id, 0);
        feedToGrowCounter = SavedData.GetInt("feedToGrowCounter" + animalData.id, 0);

        // Loading status here, before Init, means Init's resume path calls ChangeStatus with the
        // same value. Its restored flag is then true, so a resumed meal is not counted twice. If
        // nothing is saved, the defaults are ShowAffection and Eat.
        state = (AnimalBabyState)SavedData.GetInt("babyState" + animalData.id, (int)AnimalBabyState.ShowAffection);

        status = (AnimalBabyStatus)SavedData.GetInt("babyStatus" + animalData.id, (int)AnimalBabyStatus.Eat);

        Init(animalData);

        // The saved "GetEggToHatch" flag limits this Track call to once per id.
        if (SavedData.GetInt("GetEggToHatch" + animalData.id)==0)
        {
            MagicTavernHelper.Track("petEgg", animalData.id, 1, animalData.id);
            SavedData.SetInt("GetEggToHatch" + animalData.id, 1);
        }
    }



    /// <summary>
    /// Picks one clip at random. Random.Range's int form never returns the upper bound, so the
    /// index stays inside clips.
    /// </summary>
    public void PlaySound(Sounds sound)
    {
        AudioClip[] clips = SoundController.instance.sounds[(int)sound].clips;
        source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }
    void InitEggAnimations()
    {
        eggIdleAni = eggAnimator.AddRef(eggIdle);
        eggHatchAni = eggAnimator.AddRef(eggHatch);


    }
    void InitNewbornAnimations()
    {
        newbornAwakeAni = eggAnimator.AddRef(newbornAwake);
        newbornEatAni = eggAnimator.AddRef(newbornEat);
        newbornSleepAni = eggAnimator.AddRef(newbornSleep);

        newbornEatEndAni = eggAnimator.AddRef(newbornEatEnd);
        newbornSleepEndAni = eggAnimator.AddRef(newbornSleepEnd);
    }
    /// <summary>
    /// Only stores the data; Init must run afterwards to apply it.
    /// </summary>
    public void SetAnimalData(AnimalData _animalData)
    {
        animalData = _animalData;
    }
    /// <summary>
    /// Hides both skeletons first, so only the one chosen by the life type below ends up shown.
    /// </summary>
    public void Init(AnimalData _animalData)
    {
        lifeType = _animalData.lifeType;
        eggSpine.gameObject.SetActive(false);
        newbornSpine.gameObject.SetActive(false);
        
        // The egg-appear effect and sound play only while the value saved under the type name is
        // 0. The next line overwrites that value with the life type's int.
        if (SavedData.GetInt(animalData.type.ToString(), 0) == 0)
        {
            GameObject.Instantiate(prefabFXEgg, transform.position, Quaternion.identity);
            SoundController.instance.PlaySound(Sounds.AnimalEggAppear);
        }
        SavedData.SetInt(animalData.type.ToString(), (int)lifeType);
        World.instance.SavePosition(animalData.type.ToString(), transform.position);
        switch (lifeType)
        {
            case AnimalLifeTypes.Egg:
                {
                    currentSpineObj = eggSpine;
                    eggAnimator.PlayAni(eggIdleAni, true);


                    // Restores cracks from saved taps. For example, a counter of 2 sets attachment
                    // "crack2" in the "crack" slot; 0 or a value above tapToHatchCount leaves the
                    // slot alone.
                    if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount)
                    {
                        currentSpineObj.Skeleton.SetAttachment("crack", "crack" + tapToHatchCounter);
                    }

                    break;
                }
            case AnimalLifeTypes.Newborn:
                {

                    // Sleep length and meal count come from World.newbornInfo, indexed by World's
                    // animalId minus 1.
                    sleepTime = World.instance.newbornInfo[World.instance.animalId-1]. sleepDuration;
                    sleepStateTimer = sleepTime;
                    feedToGrowCount = World.instance.newbornInfo[World.instance.animalId-1]. feedingCount;


                    // ChangeType runs at the end of Init, so "babyType" still holds the previous
                    // life type here. A value other than Newborn means this is a fresh hatch: show
                    // affection, a heart bubble, a star burst, then Idle. Otherwise the saved
                    // status and state are resumed.
                    if (SavedData.GetString("babyType" + animalData.id, AnimalLifeTypes.Egg.ToString()) != AnimalLifeTypes.Newborn.ToString())
                    {
                        ChangeState(AnimalBabyState.ShowAffection);
                        mindBubble.Show((int)MindBubbleState.Heart, 1.5f, false);
                        PlayStarEffect();
                        ChangeStatus(AnimalBabyStatus.Idle);
                    }
                    else
                    {
                        ChangeStatus(status);
                        ChangeState(state);
                    }

                    // Tracks hatched newborns; the Adult branch removes this entry.
                    World.instance.newbornsHatched.Add(this);
                    currentSpineObj = newbornSpine;
                    break;
                }
            case AnimalLifeTypes.Adult:
                {
                    // Only when the world has no adult animals yet: two level gifts and the box
                    // reveal. The box's touch callback saves the claimed flag and shows the npc if
                    // there is one.
                    if (World.instance.animals.Count == 0)
                    {
                        World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position, false);
                        World.instance.CreateGift(GiftboxType.ItemLevel, true, transform.position, false);
                        
                        World.instance.TorvilorBox.SetActive(true);
                        SavedData.SetInt("Item_TorvilorBox_showed", 1);
                        World.instance.TorvilorBox.GetComponent<Giftbox>().onTouched = () => {
                            
						SavedData.SetInt("Item_TorvilorBox_claimed", 1);
						UnityEngine.Debug.LogError("Init Torvilor------------->>");
                            if (World.instance.npc != null) {
                                World.instance.npc.SetActive (true);
                            }
                        };
                    }
                    SavedData.SetInt("GamesUnlocked", 1);
                    World.instance.uiGames.SetActive(true);


                    // The adult gets the same animalData, with lifeType set to Adult. This baby is
                    // then removed from World's lists and destroyed. GameObject.Destroy only takes
                    // effect after the current update, so the skin setup and ChangeType below
                    // still run.
                    AnimalBehaviour adult = GameObject.Instantiate(World.instance.prefabAnimal, transform.position, Quaternion.identity, World.instance.gameParent).GetComponent<AnimalBehaviour>();
                    animalData.lifeType = AnimalLifeTypes.Adult;
                    adult.initAs = animalData.type;
                    adult.Init(animalData);
                    adult.InitStart();

                    SoundController.instance.PlaySound(Sounds.AnimalBirthday);
                    World.AddNewAnimal(adult);
                    World.instance.newborns.Remove(this);
                    World.instance.newbornsHatched.Remove(this);
                    World.instance.ActivateMilkBottleUI();

                    GameObject.Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
                    GameObject.Destroy(gameObject);
                    break;
                }
        }
        // Setting the skin, resetting slots to their setup pose and applying the animation state
        // shows the new skin's attachments at once.
        currentSpineObj.gameObject.SetActive(true);
        skinName = animalData.type.ToString();
        currentSpineObj.Skeleton.SetSkin(skinName);
        currentSpineObj.Skeleton.SetSlotsToSetupPose();
        currentSpineObj.AnimationState.Apply(currentSpineObj.Skeleton);


        // Runs last so the "babyType" comparison above still saw the previous life type.
        ChangeType(lifeType);

    }

    public void ChangeStatus(AnimalBabyStatus _status)
    {
        // True when the status is set to the value it already has, as happens when Init resumes
        // the status loaded in Start.
        bool restored = status == _status;
        status = _status;
        SavedData.SetInt("babyStatus" + animalData.id, (int)status);

        switch (status)
        {
            case AnimalBabyStatus.Idle:
                {
                    switch (lifeType)
                    {
                        case AnimalLifeTypes.Egg:
                            eggAnimator.PlayAni(eggIdleAni, true);
                            break;
                        case AnimalLifeTypes.Newborn:
                            // Only Egg and Newborn have an idle clip; other life types play
                            // nothing here.
                            newbornAnimator.PlayAni(newbornAwakeAni, true);
                            break;
                    }
                    break;
                }
            case AnimalBabyStatus.Eat:
                {
                    mindBubble.Show((int)MindBubbleState.Happy);
                    SoundController.instance.PlaySound(Sounds.BabyEating, 1f, true, transform.position.x); 
                    // A meal restored at load was counted when it began.
                    if (!restored)
                    {
                        feedToGrowCounter++;
                        SavedData.SetInt("feedToGrowCounter" + animalData.id, feedToGrowCounter);
                    }

                    // Update plays the eat-end clip after these 6 s, then 2 s later moves to Sleep
                    // (or CanGrow in tutorial mode), so a meal lasts about 8 s.
                    newbornAnimator.PlayAni(newbornEatAni, true);
                    eatState = AnimalBabyEatState.Eating;
                    eatStateTimer = 6;
                    break;
                }
            case AnimalBabyStatus.Sleep:
                {
                    // The sleep-end clip is queued after sleepTime, the same span sleepStateTimer
                    // counts in Update.
                    sleepStateTimer = sleepTime;
                    newbornAnimator.PlayAni(newbornSleepAni, true);
                    newbornAnimator.AddToPlaySequence(newbornSleepEndAni, false, sleepTime);
                    eatState = AnimalBabyEatState.Sleep;
                    eatStateTimer = 6;
                    // With enough meals (for example a count of 3 reached on the third meal), the
                    // newborn switches straight to CanGrow and Idle instead of sleeping out the
                    // timer.
                    CheckForGrowingUp();
                    break;
                }
            case AnimalBabyStatus.Hungry:
                {

                    // Waits with the awake loop, the bottle bubble and the milk bottle UI shown;
                    // Update does not leave this status on its own.
                    mindBubble.Show((int)MindBubbleState.BabyEat);
                    newbornAnimator.PlayAni(newbornAwakeAni, true);
                    World.instance.ActivateMilkBottleUI();
                    break;
                }
        }
    }
    /// <summary>
    /// Saves the life type, not _type, under "babyType". For an egg, the first call works out and
    /// starts the hatch countdown; later calls resume it from the saved end time.
    /// </summary>
    void ChangeType(AnimalLifeTypes _type)
    {
		SavedData.SetString("babyType" + animalData.id, lifeType.ToString());
        switch (_type)
        {
            case AnimalLifeTypes.Egg:
                {
                    if (SavedData.GetInt("EggHatching" + animalData.id, 0) == 0)
                    {
                        // This local float hides the timer field, so the field is reached through
                        // this.timer below. Ids beyond the table keep defaultTimerValue.
                        float timer = World.instance.defaultTimerValue;
                        float noAdTime = World.instance.noAdsTimerValue;

                        // Hatch lengths in seconds for ids 0–17, chosen by the current AB
                        // configuration type. The default case copies the first 18 entries of
                        // World.timersEggHatch.
                        float[] timers = new float[18];
                        
                        switch (DeerCSUtils.GetCurrentABType())
                        {
                            case DeerCSUtils.ABConfVersionType.BType:
                                timers[0] = 0;
                                timers[1] = 300f;
                                timers[2] = 600f;
                                timers[3] = 1500f;
                                timers[4] = 2400f;
                                timers[5] = 3600f;
                                timers[6] = 4800f;
                                timers[7] = 7200f;
                                timers[8] = 9600f;
                                timers[9] = 14400f;
                                timers[10] = 21600f;
                                timers[11] = 28800f;
                                timers[12] = 43200f;
                                timers[13] = 57600f;
                                timers[14] = 86400f;
                                timers[15] = 115200f;
                                timers[16] = 144000f;
                                timers[17] = 172800f;
                                break;
                            case DeerCSUtils.ABConfVersionType.CType:
                                timers[0] = 0;
                                timers[1] = 300f;
                                timers[2] = 1500f;
                                timers[3] = 2700f;
                                timers[4] = 4200f;
                                timers[5] = 6600f;
                                timers[6] = 9000f;
                                timers[7] = 12000f;
                                timers[8] = 18000f;
                                timers[9] = 28800f;
                                timers[10] = 43200f;
                                timers[11] = 57600f;
                                timers[12] = 86400f;
                                timers[13] = 115200f;
                                timers[14] = 144000f;
                                timers[15] = 172800f;
                                timers[16] = 216000f;
                                timers[17] = 259200f;
                                break;
                            default:
                                for (int i = 0; i < 18; i++)
                                {
                                    timers[i] = World.instance.timersEggHatch[i];
                                }
                                break;

                        }
                        // Worked example for BType: id 1 gives 300 s, which is not above 300 and
                        // so stays 300 even with noAds; id 2 gives 600, which becomes
                        // noAdsTimerValue when noAds is set.
                        if (animalData.id < timers.Length)
                        {
                            if (World.instance.noAds)
                            {
                                //timers longer than 5 minutes use the no-ads value
                                timer = (timers[animalData.id] > 300f ? noAdTime : timers[animalData.id]);
                            }
                            else
                            {
                                timer = timers[animalData.id];
                            }
                        }
                        // Saving the target time and the "EggHatching" flag makes later loads take
                        // the resume branch instead of starting a new countdown.
                        this.timer.SetTime(TimeSpan.FromSeconds(timer), false, "EggStart" + animalData.id);
                        SavedData.SetString("Egg" + animalData.id, this.timer.targetTime.ToString());
                        SavedData.SetInt("EggHatching" + animalData.id, 1);
                    }
                    else
                    {
						string egg=SavedData.GetString("Egg" + animalData.id);
						
                        double skipMin = SavedData.GetDouble("EggSkipMinutes" + animalData.id, 0);
						
                        DateTime endTime = DateTime.Parse(egg);
						
						// Only for ids above 0 whose egg purchase is bought but not yet marked,
						// with the AB test open and a D or E type. It marks the purchase and sets
						// the skip to the whole span from the saved "EggStart" to the end time; a
						// 7200-second egg gives 120 minutes.
						if (animalData.id > 0 && Common.IsPurchasedIapId(StoreTemplate.Tem("Egg"+animalData.id).IapId) && SavedData.GetInt(StoreTemplate.Tem("Egg"+animalData.id).IapId, 0) == 0 && DeerCSUtils.IsOpenABTest) {
							if (DeerCSUtils.IsDType || DeerCSUtils.IsEType) {
								SavedData.SetInt(StoreTemplate.Tem("Egg"+animalData.id).IapId, 1);
                                skipMin = (endTime - DateTime.Parse(SavedData.GetString("EggStart" + animalData.id))).TotalMinutes;
							}
						}

						// The skip minutes are applied before SetTime restores the saved end time.
						timer.Show();
                        timer.SetSkipMinutes(skipMin);
                        timer.SetTime(endTime, true, "EggStart" + animalData.id);
                    }
                    break;
                }
            case AnimalLifeTypes.Newborn:
                {
                    timer.Hide();
                    World.instance.ActivateMilkBottleUI();
                    break;
                }
        }
    }
    /// <summary>
    /// Always saves the state. The only visible effect here is the grow-up bubble for a newborn
    /// entering CanGrow.
    /// </summary>
    void ChangeState(AnimalBabyState _state)
    {
        state = _state;
        SavedData.SetInt("babyState" + animalData.id, (int)state);

        switch (lifeType)
        {
            case AnimalLifeTypes.Newborn:
                {
                    switch (state)
                    {                        
                        case AnimalBabyState.CanGrow:
                            {
                                mindBubble.Show((int)MindBubbleState.Growup);
                                break;
                            }
                    }
                    break;
                }
        }

    }
    //EVENTS
    public void OnTouch(DorvaraTouch _touch)
    {

        // Taps on an egg that is still counting down open the speed-up popup. Once the egg is
        // CanGrow, every tap plays the crack sound and effect, but only taps outside the cooldown
        // are counted; Update hatches the egg when the count is reached.
        switch (lifeType)
        {
            case AnimalLifeTypes.Egg:
                {
                    
                    if (timer.IsDone() == false && state != AnimalBabyState.CanGrow)
                        World.instance.OpenWatchAdToSpeedUpPopUp(this); 
                    switch (state)
                    {
                        case AnimalBabyState.CanGrow:
                            {
                                SoundController.instance.PlaySound(Sounds.EggCrack);
                                GameObject.Instantiate(prefabFXEgg, transform.position, Quaternion.identity);

                                if (tapToHatchCooldown <= 0)
                                {
                                    tapToHatchCooldown = .5f;
                                    tapToHatchCounter++;
                                    SavedData.SetInt("tapToHatchCounter" + animalData.id, tapToHatchCounter);
                                }
                                break;
                            }
                    }
                    break;
                }
            case AnimalLifeTypes.Newborn:
                {
                    switch (state)
                    {
                        case AnimalBabyState.CanGrow:
                            {
                                // Tapping a newborn in CanGrow makes it an adult: Init spawns the
                                // adult and destroys this object. The first time, a coin gift is
                                // also created at a fixed spot, guarded by "FirstGiftCoins".
                                animalData.lifeType = AnimalLifeTypes.Adult;
                                Init(animalData);
                                if (SavedData.GetInt("FirstGiftCoins", 0) == 0) {
                                    World.instance.CreateGift(GiftboxType.Coins, true, new Vector3(-0.85f,0f,-.5f), true);
                                    SavedData.SetInt("FirstGiftCoins", 1);
                                }
                                break;
                            }
                    }
                    break;
                }
        }
    }

    void PlayStarEffect()
    {
        FXStarExplosion.Play();
    }

    /// <summary>
    /// Leaving CanInteract stops Update's newborn branch from advancing the meal cycle, and setting
    /// eatState to None clears the phase too.
    /// </summary>
    void NewbornCanGrow()
    {
        ChangeState(AnimalBabyState.CanGrow);
        ChangeStatus(AnimalBabyStatus.Idle);


        eatState = AnimalBabyEatState.None;
    }
    /// <summary>
    /// Runs the pop-in scaling and the tap cooldown, then the logic for the current life type.
    /// </summary>
    void Update()
    {
        if (scale < 1)
        {
            scale += Time.deltaTime * 4;
            if (scale >= 1)
                scale = 1;
            transform.localScale = Vector3.one * scale;
        }
        if (tapToHatchCooldown > 0)
        {
            tapToHatchCooldown -= Time.deltaTime;
        }

        switch (lifeType)
        {
            case AnimalLifeTypes.Egg:
                {
                    // Once the timer is done, the Track call is limited to once per id by
                    // "PetEggHatchFinish". The timer and tips are hidden and the egg enters
                    // CanGrow, which lets OnTouch count taps.
                    if (timer.IsDone())
                    {
                        if (SavedData.GetInt("PetEggHatchFinish" + animalData.id) == 0)
                        {
                            MagicTavernHelper.Track("petEgg", animalData.id, 4);
                            SavedData.SetInt("PetEggHatchFinish" + animalData.id, 1);
                        }
                        timer.Hide();
                        if (tips != null)
                            tips.SetActive(false);
                        eggJump = eggAnimator.PlayAni(eggHatchAni, false);
                        ChangeState(AnimalBabyState.CanGrow);
                    }


                    // Pulses tips to 1.1x and back, 0.3 s each way, looping forever
                    // (SetLoops(-1)). The activeSelf check stops another sequence being started
                    // once tips is visible.
                    if (tips != null)
                    {
                        if (tips.activeSelf == false)
                        {
                            if (PopupStore.IsAlreadyGetHatch())
                            {
                                if (state == AnimalBabyState.CanInteract)
                                {
                                    tips.SetActive(true);
                                    Vector3 scale = tips.transform.localScale;

                                    Sequence s = DOTween.Sequence();
                                    s.Append(tips.transform.DOScale(scale * 1.1f, 0.3f).SetEase(Ease.Linear));
                                    s.Append(tips.transform.DOScale(scale, 0.3f).SetEase(Ease.Linear));
                                    s.SetLoops(-1);
                                }
                            }
                        }
                    }

                    // Keeps the bubble above the egg at the height of its rendered mesh.
                    if (mindBubble.IsShowing())
                    {
                        float sizeY = eggSpine.GetComponent<MeshRenderer>().bounds.size.y;
                        mindBubble.transform.localPosition = new Vector3(0, sizeY, -3f);
                    }

                    switch (state)
                    {
                        case AnimalBabyState.CanGrow:
                            {

                                if (eggJump != null)
                                {
                                    if (eggJump.IsComplete)
                                    {
                                        eggJump = eggAnimator.PlayAni(eggHatchAni, false);
                                    }
                                }
                                if (tapToHatchCounter > 0 && tapToHatchCounter <= tapToHatchCount)
                                {
                                    currentSpineObj.Skeleton.SetAttachment("crack", "crack" + tapToHatchCounter);
                                }
                                // With tapToHatchCount at 3, the third counted tap hatches the egg
                                // here. Because the check is >=, a count of 0 hatches as soon as
                                // the egg is CanGrow.
                                if (tapToHatchCounter >= tapToHatchCount)
                                {
                                    SoundController.instance.PlaySound(Sounds.EggHatch);
                                    animalData.lifeType = AnimalLifeTypes.Newborn;

                                    Init(animalData);

                                    // Only a grow-up bubble is hidden; other bubble types stay.
                                    if (mindBubble.IsShowing() == true)
                                    {
                                        if (mindBubble.bubleType == MindBubbleType.GrowUp)
                                            mindBubble.Hide();
                                    }
                                }
                                break;
                            }
                    }
                    break;
                }
            case AnimalLifeTypes.Newborn:
                {
                    switch (state)
                    {
                        case AnimalBabyState.CanInteract:
                            {
                                if (eatState != AnimalBabyEatState.None)
                                {
                                    eatStateTimer -= Time.deltaTime;
                                }
                                if (eatState == AnimalBabyEatState.Sleep)
                                {
                                    sleepStateTimer -= Time.deltaTime;
                                }


                                // Meal flow: Eating, then after 6 s EatingEnd, then after 2 s
                                // Sleep. In tutorial mode the first meal instead makes the newborn
                                // ready to grow and saves that the tutorial has ended.
                                if (eatStateTimer <= 0)
                                {
                                    if (eatState == AnimalBabyEatState.Eating)
                                    {
                                        newbornAnimator.PlayAni(newbornEatEndAni, false);
                                        eatState = AnimalBabyEatState.EatingEnd;
                                        eatStateTimer = 2;
                                    }
                                    else if (eatState == AnimalBabyEatState.EatingEnd)
                                    {
                                        if (World.tutorialMode)
                                        {
                                            NewbornCanGrow();
                                            World.tutorialMode = false;
                                            SavedData.SetInt("tutorialMode", 1);
                                        }
                                        else
                                        {
                                            ChangeStatus(AnimalBabyStatus.Sleep);
                                        }
                                    }
                                }
                                // When sleep ends, the newborn grows if it has had enough meals;
                                // otherwise it turns Hungry and eatState None stops the countdown
                                // until the next meal.
                                if (sleepStateTimer <= 0 && eatState == AnimalBabyEatState.Sleep)
                                {
                                    if (feedToGrowCounter >= feedToGrowCount)
                                    {
                                        NewbornCanGrow();
                                    }
                                    else
                                    {
                                        eatState = AnimalBabyEatState.None;
                                        ChangeStatus(AnimalBabyStatus.Hungry);
                                    }
                                }
                                break;
                            }
                        case AnimalBabyState.ShowAffection:
                            {
                                // With the default 3 s, the newborn switches to CanInteract and
                                // Hungry after just over 3 s of affection.
                                affectionTimer += Time.deltaTime;
                                if (affectionTimer > affectionTime)
                                {
                                    ChangeState(AnimalBabyState.CanInteract);
                                    ChangeStatus(AnimalBabyStatus.Hungry);
                                    World.instance.ActivateMilkBottleUI();
                                }
                                break;
                            }
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Called when sleep begins, so the growth check happens before the sleep timer runs out.
    /// </summary>
    void CheckForGrowingUp()
    {
        if (feedToGrowCounter >= feedToGrowCount)
        {
            NewbornCanGrow();
        }
    }



    /// <summary>
    /// Saved under doubleSkipKey+id each time it is decremented.
    /// </summary>
    public int doubleSkipTime = 0;

    /// <summary>
    /// if double skip time == 0, then turn off double skip view
    /// </summary>
    public void SubDoubleSkipTime()
    {
        // tips is hidden only when the count reaches exactly 0; the new value is saved on every
        // call.
        doubleSkipTime--;
        if (doubleSkipTime == 0 && tips != null)
        {
            tips.SetActive(false);
        }
        SavedData.SetInt(doubleSkipKey + animalData.id, doubleSkipTime);
    }

	/// <summary>
	/// Optional hint object; each use of it in this class checks for null first.
	/// </summary>
	public UnityEngine.GameObject tips;
}
