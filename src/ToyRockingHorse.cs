/*
 * A rocking horse whose pivot eases toward a sine-wave angle while an animal rides or for five
 * seconds after a touch, and toward a resting 5 degrees otherwise. A touch with a rider also
 * doubles the swing amplitude for about one second and resets the equipped timer. Side triggers
 * reported through collisionBase produce the back and forth sounds. The rider is parented to the
 * horse on equip and kept on the snap point every equipped update.
 */
using UnityEngine;

public class ToyRockingHorse : ToyBase {

    public float rotationMultiplier = 25;
    public float speedMultiplier = 2f;
    bool rocking;
    float velocity;
    public Transform pivotTransform;

    float rotationMultiplierMultiplier = 1;
    float rotationMultiplierTimer;
    float touchTimer;
    public CollisionBase collisionBase;

    public override void Awake() {
        base.Awake();
        
    }

    public override void EndRemove() {
        base.EndRemove();
    }

    public override void BeginRemove() {
        base.BeginRemove();
        rocking = false;
    }

    public override void BeginEquip(GameObject obj) {
        base.BeginEquip(obj);
        // World position is kept while parenting, so the rider does not jump and then moves with
        // the horse.
        animalGameObject.transform.SetParent(this.transform, true);
    }

    public override void OnTouch(DorvaraTouch _touch) {

        base.OnTouch(_touch);

        if (animal == null) {
            return;
        }

        touchTimer = 5;
        equipedTimer = 0;
        // rotationMultiplierTimer counts down at twice real time, so the doubled amplitude lasts 1
        // s.
        rotationMultiplierMultiplier = 2f;
        rotationMultiplierTimer = 2f;
    }

    public override void EndEquip() {
        base.EndEquip();
        rocking = true;
    }

    public override void Update() {

        base.Update();

        if (rotationMultiplierTimer > 0) {
            rotationMultiplierTimer -= Time.deltaTime * 2;
            if (rotationMultiplierTimer <= 0) {
                rotationMultiplierMultiplier = 1;
            }
        }

        if (touchTimer > 0) {
            touchTimer -= Time.deltaTime;
        }

        // The target angle is sin(Time.time * speedMultiplier) * rotationMultiplier *
        // rotationMultiplierMultiplier. With the defaults this is ±25 degrees, or ±50 degrees just
        // after a touch, with a period of π seconds. SmoothDampAngle with the base smoothTime
        // eases the pivot toward it.
        pivotTransform.eulerAngles = new Vector3(0,0,Mathf.SmoothDampAngle(pivotTransform.eulerAngles.z, (rocking || touchTimer > 0) ? Mathf.Sin(Time.time * speedMultiplier) * rotationMultiplier * rotationMultiplierMultiplier : 5, ref velocity, this.smoothTime));
        UpdateSound();
    }


    /// <summary>
    /// If the left or right trigger detects a collision, play a sound depending on the side. Reset the detected collider
    /// </summary>
    void UpdateSound()
    {
        if (collisionBase.activeCollider != null)
        {
            if (collisionBase.activeCollider.name == "left")
            {
                SoundController.instance.PlaySound(Sounds.RockingHorseBack, 1,true,this.transform.position.x);
            }
            else if (collisionBase.activeCollider.name == "right")
            {
                SoundController.instance.PlaySound(Sounds.RockingHorseForth, 1, true, this.transform.position.x);
            }

            // Clearing the stored collider makes each trigger contact play its sound only once.
            collisionBase.SetCollider(null);
        }
    }

    /// <summary>
    /// Update animal and location while the toy is in equipped state
    /// </summary>
    public override void EquipedUpdate() {
        base.EquipedUpdate();
        animalGameObject.transform.position = this.toySnapPosition.transform.position;
        animalGameObject.transform.rotation = this.toySnapPosition.transform.rotation;
    }
}
