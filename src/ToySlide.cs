/*
 * A slide toy. On equip, the animal is parented to the slide, its 2D physics is switched on, and
 * it randomly either slides down or rolls, with a matching sound. Removal is deferred: BeginRemove
 * only sets a flag, and the next EquipedUpdate turns it into EndRemove, skipping base.BeginRemove.
 * While sliding below slideStart, the animal's 2D rotation is damped back to upright.
 */
using UnityEngine;

public class ToySlide : ToyBase {

    public float rotSmoothTime = 0.25f;
    public float slideStart = 1.9f;
    bool slide;
    float rotVel;
    bool remove;

    public override void Awake() {
        base.Awake();
        
    }

    public override void EndRemove() {
        base.EndRemove();
    }

    public override void BeginRemove() {
        this.remove = true;
    }

    public override void BeginEquip(GameObject obj) {
        base.BeginEquip(obj);
        animalGameObject.transform.SetParent(this.transform, true);
    }

    public override void OnTouch(DorvaraTouch _touch) {
        base.OnTouch(_touch);
    }

    public override void EndEquip() {
        base.EndEquip();
        // The integer Random.Range(0, 2) returns 0 or 1, so sliding and rolling have even odds.
        slide = Random.Range(0, 2) == 0;
        this.animalGameObject.GetComponent<AnimalBehaviour>().Toggle2DPhysics(true,slide);

        if (slide)
        {
            SoundController.instance.PlaySound(Sounds.SlideDown, 0.7f,true,this.transform.position.x, 1f);
        }
        else
        {
            SoundController.instance.PlaySound(Sounds.ToySlideRoll, 0.7f, true, this.transform.position.x);
        }
    }

    public override void Update() {
        base.Update();
    }

    public override void EquipedUpdate() {

        if (this.remove)
        {
            this.remove = false;
            EndRemove();
            return;
        }

        // The local y is meaningful because BeginEquip parented the animal to the slide.
        if (slide && animal.rb2d != null && animal.transform.localPosition.y < slideStart) {
            animal.rb2d.angularVelocity = 0f;
            animal.rb2d.rotation = Mathf.SmoothDampAngle(animal.rb2d.rotation, 0, ref rotVel, rotSmoothTime);
        }
    }
}
