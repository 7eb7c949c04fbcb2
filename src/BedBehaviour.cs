/*
 * Runs a bed whose seats let animals sleep on timers that are saved across sessions. An animal
 * that bumps into the bed takes the first free seat, jumps in, sleeps, and jumps back out when its
 * seat timer ends. At startup, each saved seat is either expired, which starts the animal's
 * cooldown, or restored with the animal already lying in place. Update steps each seated animal
 * through Equipping, Equipped and Removing, while PerformJump steps the jump itself through Start,
 * InAir and End. Saved keys join "BedSeat", the seat index, a field name and bedType, and the
 * animals array doubles as the list of occupied seats.
 */
using System;
using System.Collections;
using UnityEngine;

public class BedBehaviour : MonoBehaviour
{

    public HoverFeedback hoverFeedback;
    public Timer[] timers;
    public Transform[] animalPositions;
    public AnimalBehaviour[] animals;
    public int bedType;
    public float jumpHeight;

    private bool beginEquip;
    public float smoothTime = 0.1F;
    private Vector3 smoothVelocity = Vector3.zero;
    /// <summary>
    /// Velocity state for SmoothDampAngle, shared by every animal this bed animates.
    /// </summary>
    private float smoothAngleVelocity = 0;

    IEnumerator Start()
    {
        // The room's animals are made when the player enters the room, so the seats wait for that.
        yield return new WaitUntil(() => World.inGame);
        for (int i = 0; i < timers.Length; i++)
        {
            // A seat counts as occupied in the save only while this flag is 1; FinalizeEquip sets
            // it, and expiry or FinalizeRemove clears it.
            bool equipped = CalneNor.SavedData.GetInt("BedSeat" + i + "Active" + bedType, 0) == 1;

            if (equipped)
            {
                // Reads the end time that FinalizeEquip stored with DateTime.ToString; both calls
                // follow the current culture's format.
                DateTime endTime = DateTime.Parse(CalneNor.SavedData.GetString("BedSeat" + i + bedType, null));
                DateTime now = DateTime.Now;


                // The timer ran out while the game was closed, so the seat is freed and the animal
                // gets its 60-second bed cooldown instead of a seat.
                if (now > endTime)
                {
                    timers[i].Hide();
                    CalneNor.SavedData.SetInt("BedSeat" + i + "Active" + bedType, 0);

                    AnimalBehaviour animal = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("BedSeat" + i + "Animal" + bedType, 0));

                    if (animal == null)
                    {
                        continue;
                    }

                    animal.selfSleep = CalneNor.SavedData.GetInt("BedSeat" + i + "Self" + bedType, 0) == 1;
                    animal.coolDownTimer.StartTimer(gameObject, 60);
                }
                else
                {
                    timers[i].Show();
                    // Resumes the countdown from the saved end time rather than starting a new
                    // one.
                    timers[i].SetTime(endTime, true, "BedSeatStart" + i + bedType);
                    AnimalBehaviour animal = World.instance.FindAnimalByID(CalneNor.SavedData.GetInt("BedSeat" + i + "Animal" + bedType, 0));

                    // The saved animal is gone, so nobody lies in this seat.
                    if (animal == null)
                    {
                        timers[i].Hide();
                        continue;
                    }

                    for (int j = 0; j < timers.Length; j++)
                    {
                        if (IsSeatEmpty(j))
                        {
                            animal.InitBedSeatData(i, true, false);
                            // equipLoad true marks the animal Equipped at once, so Update skips
                            // the jump in and only waits for the timer.
                            BeginEquip(animal, true);

                            animal.animController.PlayAni(animal.animList.Lay, true);
                            animal.animController.PlayAni(animal.animList.EyesClose, false);
                            // jumpTime 1 marks the jump as finished, and the animal is placed on
                            // its seat directly because no jump will move it there.
                            animal.jumpTime = 1;
                            animal.transform.position = animalPositions[animal.bedSeat].position;
                            break;
                        }
                    }
                }
            }
            else
            {
                timers[i].Hide();
            }
        }

        // Refreshes hover feedback, since restored seats make the bed unavailable.
        TryEnableHoverFeedback();
    }

    public void OnCollisionEnter(Collision other)
    {
        AnimalBehaviour animal = other.gameObject.GetComponent<AnimalBehaviour>();

        //wrong item
        if (animal == null)
        {
            return;
        }

        //no interaction
        if (animal.state == AnimalState.WaitingForFood || animal.state == AnimalState.InToy)
        {
            return;
        }

        //dragging
        if (animal.interact_type == InteractionTypes.StrongSwipe || animal.state == AnimalState.Dragging)
        {
            return;
        }

        // The cooldown set when an animal leaves the bed or its seat expires keeps it from landing
        // straight back in this bed.
        if (!animal.coolDownTimer.IsCoolDownCompleteForObject(gameObject))
        {
            return;
        }

        // Takes the first free seat; if every seat is taken, the collision is ignored.
        for (var i = 0; i < timers.Length; i++)
        {
            if (IsSeatEmpty(i))
            {
                animal.InitBedSeatData(i, true, true);
                BeginEquip(animal);
                break;
            }
        }
    }

    /// <summary>
    /// Advances a jump between two points by one frame. Start waits for the squat animation to
    /// finish before take-off. InAir moves the animal along the parabola and queues the landing
    /// squat once jumpTime reaches 0.85. End waits for that squat, then lays the animal down, sets
    /// _finalState and runs the matching finalize step.
    /// </summary>
    void PerformJump(AnimalBehaviour _animal, Vector3 _from, Vector3 _to, AnimalBedState _finalState)
    {
        switch (_animal.jumpState)
        {
            case AnimalJumpState.Start:
                if (_animal.trackEntry != null && _animal.trackEntry.IsComplete)
                {
                    _animal.jumpState = AnimalJumpState.InAir;
                    _animal.trackEntry = null;
                    _animal.animController.PlayAni(_animal.animList.InTheAir, false);
                }
                break;
            case AnimalJumpState.InAir:
                if (_animal.trackEntry == null)
                {
                    // The landing squat is queued only once, because trackEntry stays set until
                    // End consumes it.
                    if (_animal.jumpTime >= 0.85f)
                    {
                        _animal.trackEntry = _animal.animController.PlayAni(_animal.animList.Squat, false);
                    }
                }

                if (AnimateFromTo(_animal, _from, _to))
                {
                    _animal.jumpState = AnimalJumpState.End;
                    // jumpTime can finish slightly above 1, so the position is set exactly to the
                    // target.
                    _animal.transform.position = _to;
                }
                break;
            case AnimalJumpState.End:
                if (_animal.trackEntry != null)
                {
                    if (_animal.trackEntry.IsComplete)
                    {
                        _animal.trackEntry = null;
                        _animal.animController.PlayAni(_animal.animList.Lay, true);
                        _animal.animController.PlayAni(_animal.animList.EyesClose, false);
                        _animal.animalBedState = _finalState;
                        if (_finalState == AnimalBedState.Equipped)
                        {
                            FinalizeEquip(_animal);
                        }
                        if (_finalState == AnimalBedState.Removed)
                        {
                            FinalizeRemove(_animal);
                        }
                    }
                }
                else
                {
                    // With no landing squat queued, the animal lies down without waiting.
                    _animal.animController.PlayAni(_animal.animList.Lay, true);
                    _animal.animController.PlayAni(_animal.animList.EyesClose, false);
                    _animal.animalBedState = _finalState;
                    if (_finalState == AnimalBedState.Equipped)
                    {
                        FinalizeEquip(_animal);
                    }
                    if (_finalState == AnimalBedState.Removed)
                    {
                        FinalizeRemove(_animal);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Seats an animal in the seat already chosen in its bedData. It makes the animal kinematic
    /// with a trigger collider so physics doesn't push it while the bed parents and moves it. With
    /// equipLoad, the animal is marked Equipped directly; otherwise it enters Equipping and jumps
    /// in, starting from a squat when entering on collision or straight from the air otherwise.
    /// </summary>
    public void BeginEquip(AnimalBehaviour _animal, bool equipLoad = false)
    {
        if (_animal == null)
        {
            return;
        }

        if (!_animal.CanInteract())
        {
            return;
        }

        if (!_animal.CanUseObject(gameObject))
        {
            return;
        }

        // The doubled movement-track speed lasts until FinalizeRemove sets it back to 1.
        _animal.animList.TrackMovement.setTimeScale(2);

        _animal.SetState(AnimalState.InBed);
        animals[_animal.bedData.seat] = _animal;
        _animal.bedSeat = _animal.bedData.seat;
        _animal.myCollider.isTrigger = true;
        _animal.rb.isKinematic = true;
        _animal.jumpState = AnimalJumpState.InAir;
        // Landing spot for the later jump out: half a unit to the right and one unit nearer in z,
        // with y taken from the floor height at that z.
        _animal.beginPos = _animal.transform.position + new Vector3(0.5f, 0, -1);
        _animal.beginPos.y = World.instance.GetYFromZ(_animal.beginPos.z);
        // Each animal keeps its own start, so another animal entering or leaving doesn't move it.
        _animal.startPos = _animal.transform.position;
        // Keeps the world position while parenting, so the jump starts where the animal stands.
        _animal.transform.SetParent(transform, true);

        _animal.jumpTime = 0;

        if (_animal.bedData.enterOnCollision)
        {
            _animal.jumpState = AnimalJumpState.Start;
            _animal.trackEntry = _animal.animController.PlayAni(_animal.animList.Squat, false);
        }

        _animal.animalBedState = equipLoad ? AnimalBedState.Equipped : AnimalBedState.Equipping;
        _animal.mindBubble.Hide();
    }

    void UpdateEquiped(AnimalBehaviour _animal)
    {
        // Only the expiry of the seat's timer starts the jump out.
        if (timers[_animal.bedSeat].IsDone())
        {
            timers[_animal.bedSeat].Hide();
            BeginRemove(_animal);
        }
    }

    void BeginRemove(AnimalBehaviour _animal)
    {
        _animal.jumpTime = 0;
        _animal.startPos = _animal.transform.position;

        // The cooldown starts at take-off, so landing next to the bed can't seat the animal again.
        _animal.coolDownTimer.StartTimer(gameObject, 60);

        _animal.trackEntry = _animal.animController.PlayAni(_animal.animList.Squat, false);
        _animal.animController.PlayAni(_animal.animList.Neutral, false);
        _animal.jumpState = AnimalJumpState.Start;
        _animal.animalBedState = AnimalBedState.Removing;
    }

    void FinalizeEquip(AnimalBehaviour _animal)
    {
        _animal.Sleep();

        // Saves who sleeps in this seat and how it got there; Start reads these back on the next
        // launch.
        CalneNor.SavedData.SetInt("BedSeat" + _animal.bedSeat + "Self" + bedType, _animal.bedData.enterOnCollision ? 1 : 0);
        CalneNor.SavedData.SetInt("BedSeat" + _animal.bedSeat + "Active" + bedType, 1);
        CalneNor.SavedData.SetInt("BedSeat" + _animal.bedSeat + "Animal" + bedType, _animal.animalData.id);

        if (_animal.bedData.showTimer)
        {
            // Sleep length grows with the square of the number of animals, floored to a multiple
            // of 10 and then raised by 10. For example, 7 animals give 49 and then 50, 10 animals
            // give 100 and then 110, and none give 10.
            var time = World.instance.animals.Count * World.instance.animals.Count;

            time = time - (time % 10) + 10;

            if (time < 10)
            {
                time = 10;
            }

            timers[_animal.bedSeat].Show();
            timers[_animal.bedSeat].SetTime(TimeSpan.FromSeconds(time), false, "BedSeatStart" + _animal.bedSeat + bedType);

            // Saves the timer's absolute end time so Start can resume or expire the seat after a
            // restart.
            CalneNor.SavedData.SetString("BedSeat" + _animal.bedSeat + bedType, timers[_animal.bedSeat].targetTime.ToString());
        }

        TryEnableHoverFeedback();
    }

    void FinalizeRemove(AnimalBehaviour _animal)
    {
        _animal.jumpTime = 0;
        // Undoes the doubled track speed set in BeginEquip.
        _animal.animList.TrackMovement.setTimeScale(1);

        _animal.coolDownTimer.StartTimer(gameObject, 60);

        _animal.SetState(AnimalState.Walking);

        _animal.myCollider.isTrigger = false;
        _animal.rb.isKinematic = false;
        // Returns the animal to the world's game parent and keeps its world position.
        _animal.transform.SetParent(World.instance.gameParent, true);

        timers[_animal.bedSeat].Hide();
        CalneNor.SavedData.SetInt("BedSeat" + _animal.bedSeat + "Active" + bedType, 0);

        animals[_animal.bedSeat] = null;

        TryEnableHoverFeedback();
    }

    public bool AnimateFromTo(AnimalBehaviour _animal, Vector3 _startPos, Vector3 _endPos, float rotation = 0)
    {
        if (_animal.jumpTime <= 0)
        {
            // Plays the jump sound only on a jump's first frame, while jumpTime is still 0.
            SoundController.instance.PlaySound(Sounds.AnimalJump, 2, true, transform.position.x);
        }

        // jumpTime rises by 1.5 per second, so a jump takes about two thirds of a second.
        _animal.jumpTime += Time.deltaTime * 1.5f;
        _animal.transform.position = World.Parabola(_startPos, _endPos, jumpHeight, _animal.jumpTime);
        // Eases the z rotation toward rotation, 0 by default, which straightens the animal during
        // the jump.
        _animal.transform.eulerAngles = new Vector3(0, 0, Mathf.SmoothDampAngle(_animal.transform.eulerAngles.z, rotation, ref smoothAngleVelocity, smoothTime));

        if (_animal.jumpTime >= 1)
        {
            SoundController.instance.PlaySound(Sounds.AnimalDropOnBed, 1, true, transform.position.x);
        }

        return _animal.jumpTime >= 1;
    }

    public bool IsSeatEmpty(int seat)
    {
        return animals[seat] == null;
    }

    /// <summary>
    /// The bed reacts to hover only while every seat is empty; a single sleeping animal turns it
    /// off.
    /// </summary>
    void TryEnableHoverFeedback()
    {
        bool available = true;
        for (var i = 0; i < timers.Length; i++)
        {
            if (IsSeatEmpty(i) == false)
            {
                available = false;
                break;
            }
        }

        hoverFeedback.canHover = available;
    }


    void Update()
    {
        // Advances each seated animal through its bed state once per frame and skips empty seats.
        foreach (var animal in animals)
        {
            if (animal == null)
            {
                continue;
            }

            switch (animal.animalBedState)
            {
                case AnimalBedState.Equipping:
                    PerformJump(animal, animal.startPos, animalPositions[animal.bedSeat].position, AnimalBedState.Equipped);
                    break;
                case AnimalBedState.Equipped:
                    UpdateEquiped(animal);
                    break;
                case AnimalBedState.Removing:
                    PerformJump(animal, animalPositions[animal.bedSeat].position, animal.beginPos, AnimalBedState.Removed);
                    break;
            }
        }
    }
}
