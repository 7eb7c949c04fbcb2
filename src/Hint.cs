/*
 * Drives one repeating hint animation for an egg or gift tap target. Enable registers the hint
 * with HintManager. While the hint is enabled, Update first lets waitTimer reach waitTime, then
 * counts repeatIntervalTimer up to finalRepeatInterval and asks the manager for permission. A
 * granted request plays animationClip and restarts the repeat timers of every registered hint of
 * the same type, so hints of one kind take turns. Whether or not permission is granted, this hint
 * restarts its own cycle.
 */
using UnityEngine;

public class Hint : MonoBehaviour {

    public float repeatInterval = 10;
    public float finalRepeatInterval = 10;
    public float waitTime = 5;
    public float repeatIntervalTimer;
    public float waitTimer;
    public Animator animator;
    public AnimationClip animationClip;

    public HintState state;
    public HintType type;
    void Start () {
        // The integer overload of Random.Range excludes its maximum, so the jitter is -2, -1, 0 or
        // 1 seconds, and a 10 second interval becomes 8 to 11.
        finalRepeatInterval = repeatInterval + UnityEngine.Random.Range(-2, 2);
        if (state == HintState.Enable) {
            Enable();
        }
	}

    public void Init(HintType _type, float _repeatInterval = 0 ,float _waitTime = 0) {
        if (_repeatInterval != 0) {
            repeatInterval = _repeatInterval;
            finalRepeatInterval = _repeatInterval + 
                UnityEngine.Random.Range(-2, 2);
        }
        if (_waitTime != 0) {
            waitTime = _waitTime;
        }
        type = _type;
        // The repeat timer starts at the base interval, so once the wait ends the first hint is
        // due as soon as that value reaches the jittered interval.
        repeatIntervalTimer = repeatInterval;
    }

    public void Enable() {
        HintManager.ManageHint(this);
        state = HintState.Enable;
    }

    public void Disable() {
        // Update only times hints in the Enable state, and disabling leaves the hint registered
        // with the manager.
        state = HintState.Disable;
    }

    public void ResetWaitTimer() {
        waitTimer = 0;
    }

    public void ResetRepeatTimer() {
        repeatIntervalTimer = 0;
        finalRepeatInterval = repeatInterval + 
                UnityEngine.Random.Range(-2, 2);
    }

    public void DestroyHint() {
        state = HintState.Destroy;
        HintManager.RemoveHint(this);
        Destroy(this);
    }
	void Update () {
		switch (state) {
            case HintState.Enable:
            switch (type) {
                case HintType.HintTapEgg:
                    waitTimer += Time.deltaTime;  
                    if (waitTimer >= waitTime) {
                        repeatIntervalTimer += Time.deltaTime;
                        if (repeatIntervalTimer >= finalRepeatInterval) {
                            if (HintManager.CanShowHint(this)) {
                                animator.Play(animationClip.name);
                                HintManager.ResetEggHintTimers();
                            }
                            ResetRepeatTimer();
                        }
                    }   
                    break;
                case HintType.HintTapGift:
                    waitTimer += Time.deltaTime;  
                        if (waitTimer >= waitTime) {
                        repeatIntervalTimer += Time.deltaTime;
                        if (repeatIntervalTimer >= finalRepeatInterval) {
                            if (HintManager.CanShowHint(this)) {
                                animator.Play(animationClip.name);
                                HintManager.ResetGiftHintTimers();
                            }
                            ResetRepeatTimer();
                        }
                    }   
                    break;
                default:break;
            }  
            break;
            default:break;
        }
	}
}
