/*
 * Tracks an animal's hunger and sleepiness as two meters from 0 to 1 and stores them in SavedData
 * under keys prefixed by behaviour.initAs. After a short delay, Start has LoadTimes restore the
 * meters and subtract time spent offline or in a mini-game. LoadState then mirrors the animal's
 * behaviour state. Every METER_UPDATE_INTERVAL seconds, Update calls UpdateMeters, which drains
 * the meters for that state, reacts when one reaches zero and saves both values. The public
 * methods raise or lower the meters and force the AI state back to Active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;

public class AnimalAI : MonoBehaviour
{
    private AnimalBehaviour behaviour;
    public bool loadComplete;
    /// <summary>
    /// Restores the saved meters, which default to full (1). While OfflineLoadHappened is 0, time
    /// since LastTime is charged at one meter per 3000 minutes, so 1500 minutes away removes 0.5.
    /// When that charge applies, the flag is set so a reload does not charge again; ClearLoadFlag
    /// unsets it. Otherwise, a pending mini-game is charged from the time SaveMiniGameStartTime
    /// wrote, at the live rate.
    /// </summary>
    private void LoadTimes()
    {
        foodMeter = Convert.ToSingle(SavedData.GetDouble(behaviour.initAs.ToString() + "HungerValue", 1));
        sleepMeter = Convert.ToSingle(SavedData.GetDouble(behaviour.initAs.ToString() + "SleepValue", 1));

        if (SavedData.GetInt(behaviour.initAs.ToString() + "OfflineLoadHappened", 0) == 0)
        {
            if (SavedData.GetInt("animalId " + behaviour.animalData.id + "_first_time_appear",1) == 1)
            {
                // A missing LastTime defaults to now, so the difference is about zero and the
                // meters stay as saved.
                TimeSpan timeDifference = DateTime.Now - DateTime.Parse(SavedData.GetString("LastTime", DateTime.Now.ToString()));
                foodMeter -= (float)timeDifference.TotalMinutes / OFFLINE_DECREASE_TIME;
                sleepMeter -= (float)timeDifference.TotalMinutes / OFFLINE_DECREASE_TIME;

                SavedData.SetInt(behaviour.initAs.ToString() + "OfflineLoadHappened", 1);
            }
            

            SavedData.SetInt("MiniGameTimePending", 0);
        }
        //Timer has already run out, go through loading
        else if (SavedData.GetInt("MiniGameTimePending", 0) == 1)
        {
            DateTime gameStartTime = Convert.ToDateTime(SavedData.GetString(behaviour.initAs + "MiniGameStart", null));
            TimeSpan timeDifference = DateTime.Now - gameStartTime;

            // Live rate is one full meter per 60 minutes, so a 30 minute mini-game removes 0.5.
            foodMeter -= (float)timeDifference.TotalMinutes / LIVE_DECREASE_TIME;
            sleepMeter -= (float)timeDifference.TotalMinutes / LIVE_DECREASE_TIME;

            loadComplete = true;
            AIManager.instance.CheckIfLoadingIsComplete();

        }

        // ShowPopup checks state, which LoadState only refreshes after this method returns, so it
        // sees the state from before the load; the clamp to 0 happens either way.
        if (foodMeter <= 0)
        {
            ShowPopup(AIInteractionType.Food);
            foodMeter = 0;
        }

        if (sleepMeter <= 0)
        {
            ShowPopup(AIInteractionType.Sleep);
            sleepMeter = 0;
        }
    }
    
    public AnimalBehaviour GetAnimal()
    {
        return behaviour;
    }

    public void SaveMiniGameStartTime()
    {
        SavedData.SetString(behaviour.initAs + "MiniGameStart", DateTime.Now.ToString());
    }

    /// <summary>
    /// Any AnimalState not listed counts as Active, the only state that drains both meters and
    /// allows popups or bed and toilet trips.
    /// </summary>
    private void LoadState()
    {
        switch (behaviour.state)
        {
            case AnimalState.Eating:
                state = AIState.Eating;
                break;
            case AnimalState.Dragging:
                state = AIState.Paused;
                break;
            case AnimalState.InBed:  //includes downing from bed
                state = AIState.Sleeping;
                break;
            default:
                state = AIState.Active;
                break;
        }
    }

    /// <summary>
    /// Each call subtracts (5 / 60) / 60, about 0.00139, from every meter the state drains. An
    /// Active animal therefore goes from 1 to 0 in 720 calls, or 60 minutes. Sleeping drains only
    /// food, Eating only sleep, and Paused neither.
    /// </summary>
    private void UpdateMeters()
    {
        // Re-read on every call, so the Active state forced by IncreaseMeter or DecreaseMeter
        // lasts only until the next tick.
        LoadState();
        float decreaseAmmount = METER_UPDATE_INTERVAL / 60;
        switch (state)
        {
            case AIState.Active:
                foodMeter -= decreaseAmmount / LIVE_DECREASE_TIME;
                sleepMeter -= decreaseAmmount / LIVE_DECREASE_TIME;
                break;
            case AIState.Sleeping:
                foodMeter -= decreaseAmmount / LIVE_DECREASE_TIME;
                break;
            case AIState.Eating:
                sleepMeter -= decreaseAmmount / LIVE_DECREASE_TIME;
                break;
        }

        if (foodMeter <= 0)
        {
            // The int overload excludes 2, so the hunger bubble shows on about half the ticks
            // while food stays at 0.
            if (UnityEngine.Random.Range(0, 2) == 0)
                ShowPopup(AIInteractionType.Food);
            foodMeter = 0;
        }
        
        if (sleepMeter <= 0)
        {
            ShowPopup(AIInteractionType.Sleep);
            sleepMeter = 0;
            TryGoTowardsBed();
        }
        
        
        SavedData.SetDouble(behaviour.initAs.ToString() + "HungerValue", Convert.ToDouble(foodMeter));
        SavedData.SetDouble(behaviour.initAs.ToString() + "SleepValue", Convert.ToDouble(sleepMeter));
    }

    private void TryGoTowardsBed()
    {
        if (state == AIState.Active)
        {
            var bed = World.instance.ClosestEmptyBed(behaviour);
            if (bed != null)
            {
                behaviour.SetDestination(bed.transform.localPosition);
            }
        }
    }
    
    /// <summary>
    /// When the toilet is active and Ready, this animal claims it by recording itself and marking
    /// it HasActiveAnimal, so other animals skip it. The animal holding the claim can call again to
    /// re-send itself to the start point.
    /// </summary>
    public void TryGoTowardsToilet()
    {
        if (state == AIState.Active)
        {
            var toilet = ItemsDisplay.instance.GetToiletItem();
            if (toilet.gameObject.activeSelf && toilet.status == ToiletStatus.Ready)
            {
                behaviour.SetDestination(toilet.startPoint.position);
                toilet.incommingAnimal = behaviour;
                toilet.status = ToiletStatus.HasActiveAnimal;
            }
            else if(toilet.status == ToiletStatus.HasActiveAnimal && toilet.incommingAnimal == behaviour)
            {
                behaviour.SetDestination(toilet.startPoint.position);
            }
        }
    }

    #region Public methods

    /// <summary>
    /// Adds 0.4 and caps the result at 1, so 0.8 becomes 1.0.
    /// </summary>
    public void IncreaseMeter(AIInteractionType _interactionType)
    {
        switch (_interactionType)
        {
            case AIInteractionType.Food:
                foodMeter += METER_INCREASE_AMMOUNT;
                if (foodMeter > 1)
                    foodMeter = 1;
                break;
            case AIInteractionType.Sleep:
                sleepMeter += METER_INCREASE_AMMOUNT;
                if (sleepMeter > 1)
                    sleepMeter = 1;
                break;
        }
        
        state = AIState.Active;
        HidePopup();
    }

    /// <summary>
    /// Same step with a floor of 0, so 0.3 becomes 0; unlike IncreaseMeter it leaves the bubble as
    /// it is.
    /// </summary>
    public void DecreaseMeter(AIInteractionType _type)
    {
        switch (_type)
        {
            case AIInteractionType.Food:
                foodMeter -= METER_INCREASE_AMMOUNT;
                if (foodMeter < 0)
                    foodMeter = 0;
                break;
            case AIInteractionType.Sleep:
                sleepMeter -= METER_INCREASE_AMMOUNT;
                if (sleepMeter < 0)
                    sleepMeter = 0;
                break;
        }
        
        state = AIState.Active;
    }

    public void ResetFoodMeter()
    {
        foodMeter = 0;
    }

    public void ResetSleepMeter()
    {
        sleepMeter = 0;
    }
    
    /// <summary>
    /// A bubble appears only for an Active AI whose animal is not in a toy, under physics or in
    /// bed; any other interaction type shows nothing.
    /// </summary>
    public void ShowPopup(AIInteractionType _popupType)
    {
        if (state == AIState.Active && behaviour.state != AnimalState.InToy && behaviour.state != AnimalState.PhysicsTakeOver && behaviour.state != AnimalState.InBed)
        {
            switch (_popupType)
            {
                case AIInteractionType.Food:
                    behaviour.mindBubble.Show((int)MindBubbleState.AdultEat);
                    break;
                case AIInteractionType.Sleep:
                    behaviour.mindBubble.Show((int)MindBubbleState.Sleepy);
                    break;
            }
        }
    }
	
	public void HidePopup()
	{
		behaviour.mindBubble.Hide();
    }

    #endregion Public methods

    #region MonoBehaviour

    private void Start()
    {
        AIManager.instance.AddAIToList(this);

        meterUpdateTimer = METER_UPDATE_INTERVAL;
        
        behaviour = GetComponent<AnimalBehaviour>();
        StartCoroutine(DelayedLoad());
    }
    
    IEnumerator DelayedLoad()
    {
        //waiting for the fed / sleep variables to be copied from parent behaviour object
        yield return new WaitForSeconds(0.1f);
        LoadTimes();
        LoadState();
    }

    private void Update()
    {
        meterUpdateTimer -= Time.deltaTime;

        if (meterUpdateTimer <= 0)
        {
            // Adding the interval instead of resetting carries over leftover frame time, so ticks
            // stay 5 seconds apart on average.
            meterUpdateTimer += METER_UPDATE_INTERVAL;

            UpdateMeters();
        }
    }

    #endregion MonoBehaviour

    public void ClearLoadFlag()
    {
        SavedData.SetInt(behaviour.initAs.ToString() + "OfflineLoadHappened", 0);
    }
    
    
    public float GetSleepMeter()
    {
        return sleepMeter;
    }
    public float GetHungerMeter()
    {
        return foodMeter;
    }
    
    [SerializeField]
    private AIState state;

    [SerializeField] private float sleepMeter = 1;
    [SerializeField] private float foodMeter = 1;
    float meterUpdateTimer;
    const float METER_INCREASE_AMMOUNT = 0.4f;
    const float METER_UPDATE_INTERVAL = 5;
    const int OFFLINE_DECREASE_TIME = 3000;
    const int LIVE_DECREASE_TIME = 60;
}
