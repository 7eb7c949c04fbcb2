/*
 * Shows a milk bottle that can be dragged onto a baby animal to feed it. Awake and Start keep the
 * image and animator off until Show, and the first Show runs a one-time attention tutorial stored
 * in SavedData. During a drag the bottle follows the finger with the same edge scrolling as other
 * items. It looks under itself for a baby by tag or through a MindBubble, and feeds a hungry baby
 * when the finger lifts or after it is held over a baby for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalneNor;

public class ItemMilkBottle : ItemBehaviour
{
    public string TagFilter = "";
    AnimalBabyBehaviour animalBaby;
    public AnimationClip attentionAnim;
    public Animator animator;
    public UnityEngine.UI.Image image;
    Vector3 touchOffset;
    float holdTimer;
    /// <summary>
    /// Seconds ShowWithDelay waits before the first Show.
    /// </summary>
    public float delay = 4;

    void Awake()
    {
        animator.enabled = false;
        initialPos = transform.localPosition;
    }

    public void Start()
    {
        image.enabled = false;
        animator.enabled = false;
    }

    public override void OnTouch(DorvaraTouch _touch)
    {
        // A hidden bottle ignores touches; a drag also halts any attention animation.
        if (image.enabled) 
        {
            animator.StopPlayback();
            animator.enabled = false;
            touchOffset = transform.position - _touch.screenPos;
            SoundController.instance.PlaySound(Sounds.Pop);
            base.OnTouch(_touch);   
        }
    }

    public void PlayAttentionAnim()
    {
        animator.enabled = true;
        animator.Play(attentionAnim.name);
    }

    public void PlayAttentionEffect()
    {
        // The star effect spawns at the bottle's screen position converted to world space, moved 5
        // units along forward, and is parented to the camera so it moves with it.
        GameObject.Instantiate(World.instance.prefabStarExplode, World.instance.gameCamera.ScreenToWorldPoint(transform.position) + Vector3.forward * 5, Quaternion.identity, World.instance.gameCamera.transform);

    }

    public void Hide()
    {
        image.enabled = false;
    }
    public void Show()
    {
        image.enabled = true;
        gameObject.SetActive(true);
        ShowTutorial();
    }

    void ShowTutorial()
    {
        if (SavedData.GetInt("Tutorial_show_milk_bottle") == 1)
            return;

        PlayAttentionAnim();
        PlayAttentionEffect();
        SoundController.instance.PlaySound(Sounds.BoxOpen);
        SavedData.SetInt("Tutorial_show_milk_bottle", 1);
    }

    public void ShowWithDelay()
    {
        // The wait applies only while the tutorial flag is unset; after that Show runs at once.
        if (SavedData.GetInt("Tutorial_show_milk_bottle") == 0)
        {
            StartCoroutine(DelayedShow());
        }
        else
        {
            Show();
        }
    }

    IEnumerator DelayedShow()
    {
        yield return new WaitForSeconds(delay);
        Show();
    }

    public override void Update()
    {
        switch (state)
        {
            case ItemState.Dragging:
                transform.position = touch.screenPos + touchOffset;
                if (touch.touch.position.x > Screen.width - 128)
                {
                    float t = ((touch.touch.position.x - (Screen.width - 128)) / 128);
                    World.instance.camMovement.MovePosition(Time.deltaTime * 16 * t);
                }
                else if (touch.touch.position.x < 128)
                {
                    float t = (128 - touch.touch.position.x) / 128;
                    World.instance.camMovement.MovePosition(-Time.deltaTime * 16 * t);
                }

                Collider2D[] colliders = Physics2D.OverlapBoxAll(World.instance.gameCamera.ScreenToWorldPoint(transform.position), Vector2.one * 1, 0);
                // Reset each frame so a baby found in an earlier frame is not fed.
                animalBaby = null;
                int length = colliders.Length;
                for (int i = 0; i < length; i++)
                {
                    Collider2D hit = colliders[i];
                    if (hit != null)
                    {
                        if (hit.gameObject.CompareTag(TagFilter))
                        {
                            // A tagged collider yields its own AnimalBabyBehaviour, or else the
                            // one on its Touchable.
                            animalBaby = hit.GetComponent<AnimalBabyBehaviour>();
                            if (animalBaby != null)
                                break;
                            animalBaby = hit.GetComponent<Touchable>().animalBabyBehaviour;
                            break;
                        }
                        else if (hit.gameObject.CompareTag("MindBubble"))
                        {
                            // A bubble without a baby lets the search continue.
                            animalBaby = hit.GetComponent<MindBubble>().animalBaby;
                            if (animalBaby != null)
                                break;
                        }

                    }
                }

                // Moving off every baby restarts the hold count.
                if (animalBaby == null)
                    holdTimer = 0;

                // At 60 frames per second holdTimer gains about 0.017 per frame, so about 30
                // frames over a baby feed it without lifting the finger.
                if (touch.touch.phase == TouchPhase.Ended || holdTimer >= 0.5f)
                {
                    if (animalBaby != null)
                    {
                        // A baby that is not hungry is left unchanged, but the bottle still
                        // returns.
                        if (animalBaby.status == AnimalBabyStatus.Hungry)
                        {
                            animalBaby.ChangeStatus(AnimalBabyStatus.Eat);
                        }
                    }
                    holdTimer = 0;
                    ReturnToOriginalPos();

                }
                else
                {
                    if (animalBaby)
                        holdTimer += Time.deltaTime;
                }
                break;
        }
    }
}
