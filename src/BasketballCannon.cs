/*
 * The basketball cannon. An animal that stands Ready in the cannon's trigger is loaded: it turns
 * into a ball and sits in the muzzle. A touch then aims the barrel toward the finger for as long as
 * it lasts, and on release the animal is shot along the barrel.
 */
using UnityEngine;

public class BasketballCannon : MonoBehaviour
{
    public CannonStates cannonState;
    public BasketballAnimal animal;

    public Transform pivot;
    public Transform snapPosition;
    public GameObject shootFx;

    public float shootForce = 10f;
    public float smoothTime = 0.1f;

    DorvaraTouch touch;
    bool dragging;
    float rotationVelocity;

    /// <summary>
    /// Called every physics step while something is in the trigger, so it loads only when empty.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (animal != null)
            return;

        var candidate = other.GetComponent<BasketballAnimal>();

        if (candidate == null || candidate.state != BasketballAnimalState.Ready)
            return;

        animal = candidate;
        animal.CannonMode();
        animal.SetBallMaterial();
        animal.rb.isKinematic = true;
        animal.rb.useGravity = false;

        cannonState = CannonStates.Ready;
    }

    public void OnTouch(DorvaraTouch _touch)
    {
        if (animal == null || BasketballGameController.instance.gameState != BasketballGameState.Gameplay)
            return;

        touch = _touch;
        dragging = true;
    }

    void Update()
    {
        if (animal == null)
            return;

        if (dragging)
        {
            // Same limits as the room's cannon: at most about 51 degrees either side of straight up.
            var dir = new Vector2(Mathf.Clamp(touch.pos.x - pivot.position.x, -1f, 1f), Mathf.Clamp(touch.pos.y - pivot.position.y, 0.8f, 5f));
            var targetRotation = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
            pivot.eulerAngles = new Vector3(0f, 0f, Mathf.SmoothDampAngle(pivot.eulerAngles.z, targetRotation, ref rotationVelocity, smoothTime));
        }

        animal.transform.position = snapPosition.position;
        animal.transform.rotation = snapPosition.rotation;

        if (dragging && touch.touch.phase == TouchPhase.Ended)
        {
            dragging = false;
            Shoot();
        }
    }

    void Shoot()
    {
        animal.rb.isKinematic = false;
        animal.rb.useGravity = true;
        animal.rb.velocity = Vector3.zero;
        animal.rb.AddForce(pivot.up * shootForce, ForceMode.Impulse);
        animal.ShootFromCannon();

        if (shootFx != null)
            Instantiate(shootFx, snapPosition);

        SoundController.instance.PlaySound(Sounds.CannonShoot);
        SoundController.instance.PlaySound(Sounds.AnimalThrown);

        animal = null;
        cannonState = CannonStates.Idle;
    }
}
