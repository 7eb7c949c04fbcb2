/*
 * Drives a timed exchange of animations and conversation sounds between two animals. Init picks a
 * random Short or Long dialog, sorts the pair into left and right by their angle, starts the first
 * actions and sets InProgress. Update, called every frame by the owner, then counts down per-side
 * timers. In a Short dialog both animals act at once and each is released when its own timer runs
 * out or it stops talking. In a Long dialog they take turns until the turn count reaches a random
 * limit, and EndDialog then sets Completed and clears both references.
 */
using Spine;
using UnityEngine;

public class AnimalDialog
{
    /// <summary>
    /// Seconds left in each side's current action; re-rolled in Init and whenever that side gets a
    /// new action.
    /// </summary>
    float animalLeftTimer = 1f;
    float animalRightTimer = 1f;

    public AnimalDialogState state;

    /// <summary>
    /// Range in seconds for those timers; the float overload of Random.Range can return either end.
    /// </summary>
    float communicateMin = 2.5f;
    float communicateMax = 5f;

    /// <summary>
    /// Angle thresholds in degrees that decide which animal is left and which is right in Init.
    /// </summary>
    float minCommunicateAngle = 30;
    float maxCommunicateAngle = 150;

    /// <summary>
    /// Bounds for the turn limit; the integer Random.Range excludes its maximum, so iterations ends
    /// up 2, 3 or 4.
    /// </summary>
    int minIterations = 2;
    int maxIterations = 5;
    int iterations = 1;


    AnimalBehaviour animalLeft;
    AnimalBehaviour animalRight;

    DialogType dialogType;
    DialogAction dialogAction;
    TrackEntry animalLeftAnimation;
    TrackEntry animalRightAnimation;

    /// <summary>
    /// In a Long dialog, the side last passed to WaitForResponse; Update counts down the other
    /// side's timer.
    /// </summary>
    WaitingSide waitingSide;
    /// <summary>
    /// Counts WaitForResponse calls; Update compares it with iterations to end a Long dialog.
    /// </summary>
    int iterationCount;

    public void Init(AnimalBehaviour _animal1, AnimalBehaviour _animal2, float _angle)
    {
        animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);

        // Casting a random index below the enum's name count relies on DialogType values running
        // 0, 1, … without gaps.
        dialogType = (DialogType)UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(DialogType)).Length);

        iterations = UnityEngine.Random.Range(minIterations, maxIterations);

        // Resets the movement tracks before the dialog animations start.
        _animal1.ResetTrack(_animal1.animList.TrackMovement);
        _animal2.ResetTrack(_animal2.animList.TrackMovement);

        // Below 30 degrees the first animal becomes left; above 150 the second one does.
        if (_angle < minCommunicateAngle)
        {
            animalLeft = _animal1;
            animalRight = _animal2;
        }
        if (_angle > maxCommunicateAngle)
        {
            animalRight = _animal1;
            animalLeft = _animal2;
        }

        // A Short dialog starts both animals acting together; a Long one starts with the left
        // animal acting and the right one responding, so waitingSide becomes Right and
        // iterationCount rises by one.
        if (dialogType == DialogType.Short)
        {
            InitNewDialogAction(animalLeft);
            InitNewDialogAction(animalRight);
        }
        else
        {
            InitNewDialogAction(animalLeft);
            WaitForResponse(animalRight);
        }

        // Each animal is handed its partner before the dialog is marked InProgress.
        _animal1.interactWithOtherAnimal(_animal2);
        _animal2.interactWithOtherAnimal(_animal1);

        StartDialog();
    }

    /// <summary>
    /// Dismissed is a state Update ignores.
    /// </summary>
    void Start()
    {
        state = AnimalDialogState.Dismissed;
    }

    public void StartDialog()
    {
        state = AnimalDialogState.InProgress;
    }

    /// <summary>
    /// With both references null and the state Completed, Update has no branch to run until Init is
    /// called again.
    /// </summary>
    public void EndDialog()
    {
        state = AnimalDialogState.Completed;
        animalLeft = null;
        animalRight = null;
    }

    /// <summary>
    /// Makes the given animal the responder: it plays the response animation facing its partner
    /// plus a random communication emotion, and waitingSide records its side. The left animal gets
    /// the right-facing response and waitingSide Left; any other animal is treated as the right
    /// one.
    /// </summary>
    void WaitForResponse(AnimalBehaviour _animal)
    {
        SpineAni animation;
        if (_animal == animalLeft)
        {
            animation = _animal.animList.GetResponseAnimByDirection(Direction.Right);
            animalLeft.PlayAnimation(_animal.animList.IdleRight);

            waitingSide = WaitingSide.Left;
        }
        else
        {
            animation = _animal.animList.GetResponseAnimByDirection(Direction.Left);
            animalRight.PlayAnimation(_animal.animList.IdleLeft);

            waitingSide = WaitingSide.Right;
        }

        _animal.PlayAnimation(animation);
        _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions);

        // Each response counts as one turn toward iterations.
        iterationCount++;
    }


    void InitNewDialogAction(AnimalBehaviour _animal)
    {
        // Picks Animation or Emoji at random for this turn, with the same enum-index assumption as
        // DialogType.
        DialogAction dialogAction = (DialogAction)UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(DialogAction)).Length);

        // Only the acting animal's timer is re-rolled, which sets how long this action lasts
        // before Update moves on.
        if (_animal == animalLeft)
            animalLeftTimer = UnityEngine.Random.Range(communicateMin, communicateMax);
        else
            animalRightTimer = UnityEngine.Random.Range(communicateMin, communicateMax);


        // Long dialogs always use the Emoji action, overriding the random pick.
        if (dialogType == DialogType.Long)
            dialogAction = DialogAction.Emoji;

        switch (dialogType)
        {
            case DialogType.Short:
                switch (dialogAction)
                {
                    case DialogAction.Animation:

                        // Each animal plays the directional animation that faces its partner: left
                        // uses the right-facing one, right the left-facing one.
                        if (_animal == animalLeft)
                        {
                            var animLeft = animalLeft.animList.GetAnimByDirection(Direction.Right);
                            animalLeft.PlayAnimation(animLeft, false);

                        }
                        else
                        {
                            var animRight = animalRight.animList.GetAnimByDirection(Direction.Left);
                            animalRight.PlayAnimation(animRight, false);
                        }

                       

                        // After the one-shot facing animation, Idle is queued, a random emotion
                        // plays once and Neutral is queued to follow.
                        _animal.animController.AddToPlaySequence(_animal.animList.Idle, true, 0f, 1f);

                        _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions, false);

                        _animal.animController.AddToPlaySequence(_animal.animList.Neutral, true, 0f, 1f);
                        break;

                    case DialogAction.Emoji:
                        // Emoji adds the conversation sound at this animal, then loops the facing
                        // animation with a one-shot emotion and Neutral queued after it.
                        CommunicateEmoji(_animal);
                        if (_animal == animalLeft)
                        {
                            var animLeft = animalLeft.animList.GetAnimByDirection(Direction.Right);
                            animalLeft.PlayAnimation(animLeft, true);

                        }
                        else
                        {
                            var animRight = animalRight.animList.GetAnimByDirection(Direction.Left);
                            animalRight.PlayAnimation(animRight, true);
                        }

                        

                        _animal.animController.PlayRandomAni(_animal.animList.actionCommunicationEmotions, false);

                        _animal.animController.AddToPlaySequence(_animal.animList.Neutral, true, 0f, 1f);
                        break;
                }
                break;
            case DialogType.Long:

                switch (dialogAction)
                {
                    case DialogAction.Animation:

                        if (_animal == animalLeft)
                        {
                            var animLeft = animalLeft.animList.GetAnimByDirection(Direction.Right);
                            animalLeft.PlayAnimation(animLeft, true);
                        }
                        else
                        {
                            var animRight = animalRight.animList.GetAnimByDirection(Direction.Left);
                            animalRight.PlayAnimation(animRight, true);
                        }

                        _animal.PlayRandomAnimation(_animal.animList.actionCommunicationEmotions, true);
                        break;

                    case DialogAction.Emoji:
                        // In a Long turn the actor plays the conversation sound and loops Talk
                        // together with the idle that faces its partner.
                        CommunicateEmoji(_animal);
                        _animal.PlayAnimation(_animal.animList.Talk, true);

                        if (_animal == animalLeft)
                            animalLeft.PlayAnimation(animalLeft.animList.IdleRight, true);
                        else
                            animalRight.PlayAnimation(animalRight.animList.IdleLeft, true);
                        break;
                }
                break;
        }
    }
       

    public void CommunicateEmoji(AnimalBehaviour _animal)
    {
        // The animal's x position is passed with the sound, tying it to where the speaker stands.
        SoundController.instance.PlaySound(Sounds.AnimalConversation, 1, true, _animal.transform.position.x);
    }

    /// <summary>
    /// Must be called every frame by the owner; Dismissed and Completed do nothing here.
    /// </summary>
    public void Update()
    {
        switch (state)
        {
            case AnimalDialogState.Dismissed:
                break;
            case AnimalDialogState.InProgress:
                switch (dialogType)
                {
                    case DialogType.Short:
                        // Each side counts down separately. When a timer expires, that animal's
                        // walk state is set to false, it is dropped and the frame ends, so the
                        // other side is checked on the next frame.
                        if (animalLeft != null)
                        {
                            animalLeftTimer -= Time.deltaTime;
                            if (animalLeftTimer <= 0)
                            {
                                animalLeft.SetWalkstate(false);
                                animalLeft = null;
                                return;
                            }
                            else if (animalLeft.state != AnimalState.Talking)
                            {
                                // An animal that has left the Talking state is dropped without
                                // touching its walk state.
                                animalLeft = null;
                            }
                        }
                        if (animalRight != null)
                        {
                            animalRightTimer -= Time.deltaTime;
                            if (animalRightTimer <= 0)
                            {
                                animalRight.SetWalkstate(false);
                                animalRight = null;
                                return;
                            }
                            else if (animalRight.state != AnimalState.Talking)
                            {
                                animalRight = null;
                            }
                        }
                        // The dialog completes once both sides are dropped; timers of 3.1 and 4.2
                        // s release the left animal at 3.1 s and the right at 4.2 s, which ends
                        // the dialog.
                        if (animalLeft == null && animalRight == null)
                        {
                            EndDialog();
                        }

                        break;
                    case DialogType.Long:
                        // If either animal stops talking, its partner's walk state is set to false
                        // and the dialog ends at once.
                        if (animalLeft != null && animalRight != null)
                        {
                            if (animalRight.state != AnimalState.Talking)
                            {
                                animalLeft.SetWalkstate(false);
                                EndDialog();
                                return;
                            }
                            if (animalLeft.state != AnimalState.Talking)
                            {
                                animalRight.SetWalkstate(false);
                                EndDialog();
                                return;
                            }

                            // The timer counted belongs to the animal that acted last. When it
                            // expires, either the turn limit is met and both animals are released,
                            // or the waiting animal acts and the one that acted becomes the
                            // responder.
                            switch (waitingSide)
                            {
                                case WaitingSide.Left:
                                    animalRightTimer -= Time.deltaTime;
                                    if (animalRightTimer <= 0)
                                    {
                                        // Trace with iterations 2: Init makes one WaitForResponse
                                        // call (count 1); the first expiry sees 1 < 2 and swaps
                                        // turns (count 2); the next expiry sees 2 >= 2 and ends
                                        // the dialog.
                                        if (iterationCount >= iterations)
                                        {
                                            animalLeft.SetWalkstate(false);
                                            animalRight.SetWalkstate(false);
                                            EndDialog();

                                            return;
                                        }
                                        else
                                        {
                                            InitNewDialogAction(animalLeft);
                                            WaitForResponse(animalRight);
                                        }
                                    }
                                    break;
                                case WaitingSide.Right:
                                    animalLeftTimer -= Time.deltaTime;

                                    if (animalLeftTimer <= 0)
                                    {
                                        if (iterationCount >= iterations)
                                        {
                                            animalLeft.SetWalkstate(false);
                                            animalRight.SetWalkstate(false);
                                            EndDialog();
                                            return;
                                        }
                                        else
                                        {
                                            InitNewDialogAction(animalRight);
                                            WaitForResponse(animalLeft);
                                        }
                                    }
                                    break;
                            }
                        }                       
                        break;
                }
                break;
        }
    }
}
