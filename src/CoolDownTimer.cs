/*
 * Tracks one cooldown at a time. StartTimer stores the object being timed and a duration, Update
 * adds frame time while counting, and on expiry the timer returns to idle and drops the object.
 * IsCoolDownCompleteForObject compares another object against the timed one, so callers can ask
 * whether that object may act now.
 */
using UnityEngine;

public class CoolDownTimer : MonoBehaviour
{
    /// <summary>
    /// Default duration in seconds, used when StartTimer gets no custom value.
    /// </summary>
    public float time = 2.5f;

    /// <summary>
    /// Seconds elapsed in the current count. Only Reset sets it to zero, so calling StartTimer
    /// again mid-count keeps the time already elapsed.
    /// </summary>
    float timer;

    float assignedTime;

    [HideInInspector] public ToyType toyType;
    [HideInInspector] public SpawnType spawnType;

    private TimerState state;

    #region Unity2D

    public GameObject timerObject;

    void Awake()
    {
        state = TimerState.None;
    }
    #endregion


    #region Main Methods

    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTimer(GameObject _obj, float _customTimeValue = float.NaN)
    {
        // NaN means no value was supplied. Any real value, including 0 or a negative, replaces the
        // default, and a value of 0 completes on the next counting frame.
        if (!float.IsNaN(_customTimeValue))
        {
            assignedTime = _customTimeValue;
        }
        else
        {
            assignedTime = time;
        }
        timerObject = _obj;
        state = TimerState.Counting;
    }

    void Complete()
    {
        // Reset overwrites Completed straight away, so outside this method the state reads None
        // again.
        state = TimerState.Completed;
        Reset();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        timerObject = null;
        state = TimerState.None;
        timer = 0;
    }


    /// <summary>
    /// 检查物体冷却是否完成
    /// </summary>
    public bool IsCoolDownCompleteForObject(GameObject _obj)
    {
        bool cdComplete = true;

        // No object is being timed, so every object is off cooldown.
        if (timerObject == null)
        {
            return cdComplete;
        }

        var timerToy = timerObject.GetComponent<ToyBase>();
        if (timerToy != null)
        {
            var otherToy = _obj.GetComponent<ToyBase>();
            if (otherToy != null)
            {
                if (timerToy.toy_type == otherToy.toy_type)
                {
                    cdComplete = false;
                }
            }
        }

        // Later checks override earlier ones. Two beds are free even when their toy types match,
        // unless the pair also carries ball pit or toy box components. Two ball pits or two toy
        // boxes are blocked whatever their types.
        if (timerObject.GetComponent<BedBehaviour>() != null && _obj.GetComponent<BedBehaviour>() != null)
        {
            cdComplete = true;
        }

        if (timerObject.GetComponent<ToyBallPit>() != null && _obj.GetComponent<ToyBallPit>() != null)
        {
            cdComplete = false;
        }

        if (timerObject.GetComponent<ToyBox>() != null && _obj.GetComponent<ToyBox>() != null)
        {
            cdComplete = false;
        }



        return cdComplete;
    }
    #endregion 


    #region Unity3D

    void Update()
    {
        switch (state)
        {
            case TimerState.Counting:
                timer += Time.deltaTime;

                if (timer >= assignedTime)
                {
                    Complete();
                }
                break;
        }
    }

    #endregion

}
