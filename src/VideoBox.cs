/*
 * Animated button that opens the watch-ad-for-coins popup. Its Spine animation loops by restarting
 * on every Complete event: it plays the idle animation idle_play_count times, then one special
 * animation. A click interrupts the loop with the click animation. At startup the button hides
 * itself if the Gold product is already bought.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class VideoBox : MonoBehaviour
{
    SkeletonGraphic skeleton;
    bool isClicked;
    public int idle_play_count = 3;

    // idle播放次数
    int idle_play = 0;

    public int special_play_count = 1;

    // special播放次数
    int special_play = 0;


    public float delay_play_click = 0.25f;

    void Awake()
    {
        gameObject.AddComponent<EventTriggerListener>().OnClick += (go, eventData) =>
        {
            PlayAniClicked();
            World.instance.OpenWatchAdGetCoinsPopUp();
        };

        skeleton = gameObject.GetComponent<SkeletonGraphic>();

        if (Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId))
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        PlayAniIdleAndSpecial();
        // Each finished animation, including the click animation, picks the next one. This keeps
        // the loop going and clears isClicked.
        skeleton.AnimationState.Complete += track =>
        {
            PlayAniIdleAndSpecial();
        };
    }

    // 播放呼吸动画
    public void PlayAniIdleAndSpecial()
    {
        if (skeleton != null)
        {
            isClicked = false;

            // With idle_play_count set to 3, the order is idle, idle, idle, special, then idle
            // again from a reset count.
            if (idle_play < idle_play_count)
            {
                idle_play++;
                special_play = 0;
                skeleton.AnimationState.SetAnimation(0, "aniIdle", false);
            }
            else
            {
                special_play++;
                idle_play = 0;

                if (DeerCSUtils.IsOpenABTest)
                {
                    // The D and E AB groups get idle again in place of the special turn.
                    if (DeerCSUtils.IsDType || DeerCSUtils.IsEType)
                    {
                        skeleton.AnimationState.SetAnimation(0, "aniIdle", false);
                    }
                    else
                    {
                        skeleton.AnimationState.SetAnimation(0, "aniSpecial", false);
                    }
                }
                else
                {
                    skeleton.AnimationState.SetAnimation(0, "aniSpecial", false);
                }
            }
        }
    }

    // 点击播放
    public void PlayAniClicked()
    {
        // Further clicks skip the click animation until it completes and the loop resets the flag.
        // The popup call registered in Awake still runs on every click.
        if (isClicked)
        {
            return;
        }

        isClicked = true;

        skeleton.AnimationState.ClearTrack(0);
        skeleton.AnimationState.SetAnimation(0, "aniClick", false);
    }
}
