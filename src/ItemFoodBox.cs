/*
 * Drags a food item over animals and feeds the one it is released on. Awake stores the rest
 * position and hides the box when World has no animals. A touch starts the drag only while img is
 * shown, and baby colliders stay off until the drag ends or is cancelled. Each dragging frame
 * moves the box with the finger, scrolls the camera near screen edges, and stops a walking animal
 * under the box that is able to eat.
 */
using UnityEngine;
using CalneNor;

public class ItemFoodBox : ItemBehaviour
{
    public string TagFilter = "";
    AnimalBehaviour animal;
    Vector3 touchOffset;

    public void Awake()
    {
        initialPos = transform.localPosition;
        gameObject.SetActive(World.instance.animals.Count > 0);
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        if(img.enabled)
        {
            // transform.position is treated as a screen position here and below, so the offset
            // keeps the grab point under the finger.
            touchOffset = transform.position - _touch.screenPos;
            base.OnTouch(_touch);
            World.SetBabyCollidersActive(false);
            SoundController.instance.PlaySound(Sounds.Pop);
        }
    }

    public override void CancelInteraction()
    {
        base.CancelInteraction();
        World.SetBabyCollidersActive(true);
    }

    public override void Update()
    {
        switch(state)
        {
            case ItemState.Dragging:
                transform.position = touch.screenPos + touchOffset;
                if (touch.touch.position.x > Screen.width - 128)
                {
                    // Within 128 pixels of an edge, speed grows with depth: on a 1080-wide screen
                    // a touch at x 1016 gives t 0.5, so the camera moves 8 units per second.
                    float t = ((touch.touch.position.x - (Screen.width - 128)) / 128);
                    World.instance.camMovement.MovePosition(Time.deltaTime * 16 * t);
                }
                else if (touch.touch.position.x < 128)
                {
                    float t = (128 - touch.touch.position.x) / 128;
                    World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * t);
                }

                // The box's screen position is turned into a world point and tested with a 1×1
                // world-unit box.
                Collider2D[] colliders = Physics2D.OverlapBoxAll(World.instance.gameCamera.ScreenToWorldPoint(transform.position), Vector2.one * 1, 0);
                int length = colliders.Length;
                for (int i = 0; i < length; i++)
                {
                    Collider2D hit = colliders[i];
                    if (hit != null && hit.gameObject.CompareTag(TagFilter))
                    {
                        // A tagged collider is expected to carry a Touchable; the first tagged hit
                        // ends the search whether or not the animal stops.
                        animal = hit.GetComponent<Touchable>().animalBehaviour;
                        if (animal.AbleToEat() && animal.state == AnimalState.Walking)
                        {
                            animal.SetState(AnimalState.StopForFood);
                        }
                        break;
                    }
                }
                // Only Ended finishes the drop, and the colliders found this frame are searched
                // again for an animal able to eat.
                if (touch.touch.phase == TouchPhase.Ended)
                {
                    length = colliders.Length;
                    for (int i = 0; i < length; i++)
                    {
                        Collider2D hit = colliders[i];
                        if (hit != null && hit.gameObject.CompareTag(TagFilter))
                        {
                            animal = hit.GetComponent<Touchable>().animalBehaviour;
                            if (animal.AbleToEat())
                            {
                                animal.TryEat();
                                ReturnToOriginalPos();
                                touch = null;
                                World.SetBabyCollidersActive(true);
                                return;
                            }
                        }
                    }
                    // With no eater found, the box still returns and the baby colliders come back
                    // on.
                    ReturnToOriginalPos();
                    touch = null;
                    World.SetBabyCollidersActive(true);
                }
                break;
            case ItemState.Hidden:
                // Hidden reads the animal kept from the last drag and ends once that animal stops
                // eating.
                if (animal.state != AnimalState.Eating)
                {
                    state = ItemState.None;
                }
                break;
        }
    }
}
