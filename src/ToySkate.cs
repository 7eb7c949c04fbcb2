/*
 * A skateboard toy that plays skate animations on its Animator and its Spine skeleton while an
 * animal rides. Equip raises the animal's pivot and starts both the ride and a tongue-out
 * animation. An animation event component counts completed cycles, and Update stops the toy
 * animation after one cycle for an auto ride or five for a forced one. A touch while equipped
 * forces the ride, picks a trick index and resets the cycle count. EquipedUpdate keeps the animal
 * on the board and begins removal when a completed cycle is flagged; removal lowers the pivot and
 * stops the animations.
 */
using UnityEngine;

public class ToySkate : ToyBase {


    ToyAnimationEventSkate animationEvent;
    [HideInInspector]
    public AnimationListSkate animList;
    public Transform skateboard;
    public AnimationClip defaultIdle;

    int maxCyclesForced = 5;
    int maxCyclesAuto   = 1;

    public AnimationClip[] tricks;
    public int currentTrick;

    public override void Awake() {
        base.Awake();
        animationEvent = spineObject.GetComponent<ToyAnimationEventSkate>();
    }

    void Start() {
        animList = GetComponent<AnimationListSkate>();
        // The skeleton is initialised before animList.Init builds the controller that the later
        // PlayAni calls use.
        animList.skeleton.Initialize(false);
        animController = animList.Init();
        animController.PlayAni(animList.Idle, false);
    }

    void OnEnable() {
        // Re-enabling a skate that is still equipped restarts its ride animation.
        if (state == ToyState.Equipped) {
            BeginToyAnimation();
        }
    }

    public override void BeginEquip(GameObject obj) {

        // The reset runs before base.BeginEquip, so cycle counts from a previous ride do not carry
        // over.
        if (animationEvent != null) {
            animationEvent.Reset();
        }

        base.BeginEquip(obj);
    }

    public override void BeginToyAnimation() {
        if (animator != null)
        {
            animator.Play("skate_begin");
        }

        animController.PlayAni(animList.RideLeft, false);
    }

    public override void StopToyAnimation() {
        if (animator != null)
        {
            animator.Play("skate_end");
        }
        animController.PlayAni(animList.Idle, false);
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        base.OnTouch(_touch);

        if (this.state == ToyState.Equipped)
        {
            equipType = EquipType.Force;
        }

        // The integer overload excludes the upper bound and starts at 1: with four trick clips
        // this picks 1, 2 or 3.
        this.currentTrick = Random.Range(1, this.tricks.Length);
        this.animator.SetInteger("trickNum", currentTrick);

        animationEvent.cyclesCompleted = 0;
    }

    public override void EndEquip() {
        base.EndEquip();

        RaiseAnimalPivot();
        BeginToyAnimation();
        BeginAnimalAnimation();
    }

    public void BeginAnimalAnimation() {
        animal.animController.PlayAni(animal.animList.ToungeOut, true);
    }

    void RaiseAnimalPivot() {
        // The root rises 0.6 along the skate's up while the child drops 0.6, so the visual stays
        // put; LowerAnimalPivot undoes this, so the two calls must stay paired.
        animal.transform.position += transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;
    }

    void LowerAnimalPivot() {
        animal.transform.position -= transform.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.zero;
    }

    void IsAnimCycleCompleted(int _maxCycles) {
        if (animationEvent != null && animationEvent.cyclesCompleted >= _maxCycles) {
            animationEvent.cyclesCompleted = 0;
            StopToyAnimation();
        }
    }

    public override void BeginRemove() {
        LowerAnimalPivot();
        base.BeginRemove();
        StopToyAnimation();
        if (animationEvent != null) {
            animationEvent.Reset();
        }
    }

    public override void Update() {
        base.Update();

        switch (equipType) {
            case EquipType.Auto:
                IsAnimCycleCompleted(maxCyclesAuto);
                break;
            case EquipType.Force:
                IsAnimCycleCompleted(maxCyclesForced);
                break;
        }
    }

    public override void EquipedUpdate() {

        // The 0.6 offset along the board's up matches the raise done in RaiseAnimalPivot.
        animalGameObject.transform.position = this.toySnapPosition.transform.position + skateboard.up * 0.6f;
        animalGameObject.transform.rotation = this.toySnapPosition.transform.rotation;

        // The flag is cleared after BeginRemove, so removal starts once per completed cycle.
        if (animationEvent.isCycleCompleted) {
            BeginRemove();
            animationEvent.isCycleCompleted = false;
        }
    }

}
