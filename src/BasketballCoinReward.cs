/*
 * Shows one of several preset coin layouts and later pays them out. SetUp picks the preset for a
 * coin count and caches that preset's first coins. DoRewarding hides every preset and, for each
 * cached coin, spawns the hit effect and adds one coin to the bar from that coin's position. The
 * last instance to be enabled becomes the static instance.
 */
using UnityEngine;

public class BasketballCoinReward : MonoBehaviour
{
    public static BasketballCoinReward instance;

    public GameObject[] rewardObjects;

    int activeRewards;
    GameObject[] activeCoinObjects;
    GameObject activePreset;

    void OnEnable()
    {
        instance = this;
        activeCoinObjects = new GameObject[5];
    }

    public void SetUp(int _count)
    {
        activeRewards = _count;
        // Count n selects preset n - 1. So n must be at least 1, within rewardObjects and at most
        // 5, the size of the cache, and the preset needs n children.
        activePreset = rewardObjects[_count - 1];

        for (var i = 0; i < activeRewards; i++)
        {
            activeCoinObjects[i] = activePreset.transform.GetChild(i).gameObject;
        }

        foreach (var preset in rewardObjects)
        {
            if (preset != activePreset)
            {
                preset.SetActive(false);
            }
        }

        activePreset.SetActive(true);
    }

    public void DoRewarding()
    {
        activePreset.SetActive(false);

        foreach (var preset in rewardObjects)
        {
            preset.SetActive(false);
        }

        for (var i = 0; i < activeRewards; i++)
        {
            Instantiate(BasketballGameController.instance.coinHitFX, activeCoinObjects[i].transform.position, Quaternion.identity);
            BasketballGameController.instance.coinsBar.AddCoins(1, activeCoinObjects[i].transform.position);
        }
    }
}
