/*
 * One seat of a ToySeesaw. Touches are forwarded to the seesaw, and the equipped timer runs only
 * while the seesaw's side differs from this seat's side; when it reaches timeInToy the animal is
 * released. Equip disables colidableColl, raises the animal's root by 0.6 and lowers its first
 * child by the same amount, so the visual stays in place; removal reverses all three.
 */
using UnityEngine;

public class ToySeesawBase : ToyBase {

    public ToySeesaw seesaw;
    public int side;
    public Collider2D colidableColl;

    public override void EquipedUpdate() {
        if (seesaw.side == side) {
            return;
        }

        equipedTimer += Time.deltaTime;

        if (equipedTimer >= timeInToy) {
            BeginRemove();
            equipedTimer = 0;
        }
    }

    public override void OnTouch(DorvaraTouch _touch) {
        seesaw.OnTouch(_touch);
    }

    public override void EndEquip() {
        this.colidableColl.enabled = false;
        base.EndEquip();
        animal.transform.position += Vector3.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.up * -0.6f;
    }

    public override void BeginRemove() {
        this.colidableColl.enabled = true;
        base.BeginRemove();
        animal.transform.position -= Vector3.up * 0.6f;
        animal.transform.GetChild(0).localPosition = Vector3.zero;
    }

}
