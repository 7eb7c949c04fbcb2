/*
 * Keeps lists of registered egg and gift hints and lets only one hint show at a time. A grant
 * moves state to Show, which blocks every further grant until showTimer reaches showTime in
 * Update, and then state returns to None. Hints call ManageHint and RemoveHint to join and leave
 * the lists, and the reset methods restart the repeat cycle of every listed hint of one type.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintManager : MonoBehaviour {
    public static HintManager instance;
    public List<Hint> eggHints;
    public List<Hint> giftHints;

    public HintManState state;

    public float showTime = 4;
    public float showTimer;
    void Awake() {
        // Every static method dereferences instance, so this object must be awake before any hint
        // calls them.
        instance = this;
        eggHints = new List<Hint>();
        giftHints = new List<Hint>();
        state = HintManState.None;
    }

    public static void ManageHint(Hint _hint) {
        switch (_hint.type) {
            case HintType.HintTapEgg:
                instance.eggHints.Add(_hint);
                break;
            case HintType.HintTapGift:
                instance.giftHints.Add(_hint);
                break;
            default:break;
        }
    }

    public static bool CanShowHint(Hint _hint) {
        bool result = true;
        if (instance.state == HintManState.None) {
            // A hint whose parent object is outside the camera area is refused without starting
            // the cooldown.
            if (World.ObjIsInCameraArea(
                _hint.gameObject.transform.parent.gameObject)) {
                instance.state = HintManState.Show;
            }
            else {
                result = false;
            }
        }
        else {
            result = false;
        }
        return result;
    }

    public static void ResetEggHintTimers() {
        for (int i = 0; i < instance.eggHints.Count; i++) {
            // Entries that compare equal to null, such as destroyed hints still in the list, are
            // skipped.
            if (instance.eggHints[i] != null) {
                instance.eggHints[i].ResetRepeatTimer();
            }
        }
    }

    public static void ResetGiftHintTimers() {
        for (int i = 0; i < instance.giftHints.Count; i++) {
            if (instance.giftHints[i] != null) {
                instance.giftHints[i].ResetRepeatTimer();
            }
        }
    }

    public static void RemoveHint(Hint _hint) {
        switch (_hint.type) {
            case HintType.HintTapEgg:
                if (instance.eggHints.Contains(_hint)) {
                    instance.eggHints.Remove(_hint);
                }
                break;
            case HintType.HintTapGift:
                if (instance.giftHints.Contains(_hint)) {
                    instance.giftHints.Remove(_hint);
                }
                break;
            default:break;
        }
    }

    void Update() {
        switch (state) {
            case HintManState.Show:
                showTimer += Time.deltaTime;
                // With showTime 4, no hint is granted for about four seconds after one starts.
                if (showTimer >= showTime) {
                    showTimer = 0;
                    state = HintManState.None;
                }
                break;
            default:break;
        }
    }
}
