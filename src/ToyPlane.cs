/*
 * A plane ride toy driven by a Spine skeleton and an Animator. On equip it sets the ride length
 * depending on whether the animal jumped in or was dragged in. A forced equip starts the flying
 * animation, a sound and the note particles; removal returns to idle and stops the effects.
 * Touching an auto-equipped plane upgrades it to a forced ride and restarts the timer with the
 * dragged duration. While equipped, the animal is pinned to the snap point every update.
 */
using Spine.Unity;
using UnityEngine;

public class ToyPlane : ToyBase {

    public AnimationReferenceAsset spinePlaneIdle;
    public AnimationReferenceAsset spinePlaneEquiped;
    public AnimationClip planeEquiped;

    public ParticleSystem fxNote1;
    public ParticleSystem fxNote2;

    public float timeInToySelf = 5;
    public float timeInToyDragged = 10;

    public override void Awake() {
        base.Awake();
        // StopFx here keeps the note particles off until the first ride starts.
        animController = new SpineAnimationsController(spineObject.GetComponent<SkeletonAnimation>());
        StopFx();
    }

    void StartFx() {
        // Clearing before Play drops leftover particles from the previous ride.
        fxNote1.Clear();
        fxNote2.Clear();

        fxNote1.Play();
        fxNote2.Play();
    }

    void StopFx() {
        fxNote1.Stop();
        fxNote2.Stop();
    }

    public override void EndEquip() {
        base.EndEquip();

        if (equipType == EquipType.Force) {
            BeginToyAnimation();
        }
    }

    public override void BeginEquip(GameObject obj) {
        base.BeginEquip(obj);
        timeInToy = timeInToySelf;
        // A dragged-in animal (no jump) gets timeInToyDragged, 10 s by default, instead of 5 s.
        if (jump == false) {
            timeInToy = timeInToyDragged;
        }
        this.animalGameObject.transform.SetSiblingIndex(2);
    }

    public override void EndRemove() {
        base.EndRemove();
        StopToyAnimation();
    }

    public override void BeginToyAnimation() {
        animController.PlayAni(animController.AddRef(spinePlaneEquiped, 0), true);
        this.animator.Play(planeEquiped.name);

        SoundController.instance.PlaySound(Sounds.Plane, 0.5f);
        StartFx();
    }

    public override void StopToyAnimation() {
        animController.PlayAni(animController.AddRef(spinePlaneIdle, 0), true);
        this.animator.Play("empty");
        StopFx();
    }

    public override void OnTouch(DorvaraTouch _touch) {
        base.OnTouch(_touch);

        // Only an auto ride is upgraded; touching a forced ride does not reset its timer again.
        if(this.state == ToyState.Equipped && equipType == EquipType.Auto) {
            BeginToyAnimation();
            this.equipedTimer = 0;
            this.timeInToy = this.timeInToyDragged;
            this.equipType = EquipType.Force;
        }
    }

    public override void EquipedUpdate() {
        base.EquipedUpdate();
        animalGameObject.transform.position = this.toySnapPosition.transform.position;
        animalGameObject.transform.rotation = this.toySnapPosition.transform.rotation;
    }
}
