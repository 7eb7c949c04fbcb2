/*
 * Keeps the list of animal AIs, forwards save, load and reset calls to each of them, and runs a
 * toilet countdown. When the countdown runs out, the animal with the highest hunger meter is
 * chosen and asked every three seconds to head to the toilet. This continues until
 * ResetToiletTimeout restarts the countdown and clears the choice. The countdown is saved on quit
 * and before mini-games.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager : MonoBehaviour
{
    private const float TOILET_UPDATE_FREQUENCY = 3.0f;

    public static AIManager instance;

    private List<AnimalAI> AIList;
    private bool toiletIsActive;
    private float toiletTimeout = 300;
    private AnimalAI fullAnimal;

    private float toiletTimer;

    void Awake()
    {
        toiletTimer = TOILET_UPDATE_FREQUENCY;
        instance = this;
        AIList = new List<AnimalAI>();
    }


    public void LoadToiletTimeout()
    {
        // The countdown runs only if the toilet item is shown. A saved value of zero counts as
        // none, and then a tenth of a freshly calculated timeout is used.
        if (ItemsDisplay.instance.GetToiletItem().gameObject.activeSelf)
        {
            double timeout = CalneNor.SavedData.GetDouble("ToiletTimeout", 0);
            if (timeout != 0)
            {
                toiletTimeout = System.Convert.ToSingle(timeout);
            }
            else
            {
                toiletTimeout = CalculateToiletTimeout() * 0.1f;
            }

            toiletIsActive = true;
        }
    }

    float CalculateToiletTimeout()
    {
        float id = CalneNor.SavedData.GetInt("AnimalId", 1);
        // Because id is a float, the division is fractional. For example, with ten animal ids and
        // id 4, 300 - 200 * 4/8 = 200, which a random factor from 0.5 to 1.5 scales to 100–300
        // seconds.
        float myTimeout = 300 - 200 * (id / (World.instance.animalIds.Length - 2));

        return myTimeout * (Random.Range(0f, 1f) + 0.5f);
    }

    public void AddAIToList(AnimalAI _animal)
    {
        AIList.Add(_animal);
    }

    public void ClearLoadFlags()
    {
        foreach (AnimalAI a in AIList)
        {
            a.ClearLoadFlag();
        }
    }

    public void SaveMinigameStartTimes()
    {
        SaveToiletTimeout();

        foreach (AnimalAI a in AIList)
        {
            a.SaveMiniGameStartTime();
        }

        CalneNor.SavedData.SetInt("MiniGameTimePending", 1);
    }

    public bool CheckIfLoadingIsComplete()
    {
        foreach (AnimalAI a in AIList)
        {
            if (!a.loadComplete)
            {
                return false;
            }
        }

        // The pending flag set by SaveMinigameStartTimes is cleared only once every AI has
        // finished loading.
        CalneNor.SavedData.SetInt("MiniGameTimePending", 0);
        return true;
    }

    void FindFullAnimal()
    {
        // The chosen animal is kept until ResetToiletTimeout clears it.
        if (!fullAnimal && AIList.Count > 0)
        {
            fullAnimal = AIList[0];

            foreach (AnimalAI a in AIList)
            {
                if (a.GetHungerMeter() > fullAnimal.GetHungerMeter())
                {
                    fullAnimal = a;
                }
            }
        }
    }

    void SendToToilet()
    {
        fullAnimal.TryGoTowardsToilet();
    }

    void FixedUpdate()
    {
        if (toiletIsActive)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step.
            toiletTimeout -= Time.deltaTime;

            if (toiletTimeout <= 0)
            {
                FindFullAnimal();

                toiletTimer -= Time.deltaTime;
                if (toiletTimer <= 0)
                {
                    // Adding rather than assigning keeps the three-second cadence without drift.
                    toiletTimer += TOILET_UPDATE_FREQUENCY;
                    SendToToilet();
                }
            }
        }
    }


    public void ResetToiletTimeout()
    {
        toiletTimeout = CalculateToiletTimeout();
        fullAnimal = null;
    }

    public void ResetFoodMeters()
    {
        foreach (AnimalAI a in AIList)
        {
            a.ResetFoodMeter();
        }
    }

    public void ResetSleepMeters()
    {
        foreach (AnimalAI a in AIList)
        {
            a.ResetSleepMeter();
        }
    }

    public void SaveToiletTimeout()
    {
        CalneNor.SavedData.SetDouble("ToiletTimeout", toiletTimeout);
        CalneNor.SavedData.Save();
    }

    void OnApplicationQuit()
    {
        SaveToiletTimeout();
    }
}
