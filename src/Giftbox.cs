/*
 * A gift that grows in from zero scale, shows the child model for its type and grants its reward
 * when Touched is called. Awake zeroes the scale and records the ScaleByZ multiplier, and Update
 * eases scale toward 1 while pulsing that multiplier. Touched grants the reward, runs onTouched
 * and removes the gift's data from World's list. It then saves, plays feedback and destroys the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Giftbox : MonoBehaviour
{
    public float scaleSmoothTime;
    private float scaleVelocity;
    private float scale;
    public int giftCoinsAmount;
    public GiftData giftData;
    public GiftboxType type;
    public ScaleByZ scaleByZ;
    private float startZScale;
    public System.Action onTouched;

    private void Awake()
    {
        transform.localScale = Vector3.zero;

        if (scaleByZ != null)
        {
            // Kept so the pulse in Update is computed from the starting multiplier instead of
            // compounding.
            startZScale = scaleByZ.scaleMultiplier;
        }
    }

    private void Start()
    {
        Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);

        int childIndex = 0;

        switch (type)
        {
            case GiftboxType.Coins:
                break;
            case GiftboxType.ItemLevel:
                // Integer Random.Range excludes its upper bound, so ItemLevel picks child 1 or 2.
                childIndex = Random.Range(1, 3);
                break;
            case GiftboxType.MatchingMachine:
                childIndex = 3;
                break;
            case GiftboxType.ClothesRack:
                childIndex = 4;
                break;
        }

        // Child 0 holds one variant per type; Coins leaves index 0.
        transform.GetChild(0).GetChild(childIndex).gameObject.SetActive(true);
    }

    public void Touched()
    {
        switch (type)
        {
            case GiftboxType.Coins:
                CalneNor.SavedData.SetInt("CoinGiftActive", 0);
                print("Added 5 coins to world");
                CoinSpawner.instance.SpawnCoins(transform.position, .9f, 5);
                break;
            case GiftboxType.ItemLevel:
                ItemsDisplay.instance.SetItemOwnedByName(giftData.giftName);
                ItemsDisplay.instance.DisplayItems();
                break;
            case GiftboxType.MatchingMachine:
                // Enable matching machine
                CalneNor.SavedData.SetInt("MatchingMachine", 1);
                // The machine is parented under World's gameParent and registered as
                // World.instance.machine.
                GameObject machineGO = Instantiate(World.instance.prefabMatchingMachine, World.instance.gameParent);
                World.instance.machine = machineGO.GetComponent<Machine>();
                machineGO.AddComponent<Saveable>().key = "MatchingMachine";
                break;
            case GiftboxType.ClothesRack:
                // Enable clothes rack
                CalneNor.SavedData.SetInt("ClothesRackOwned", 1);
                World.instance.ClothesRack.SetActive(true);
                break;
            default:
                break;
        }

        // Run callback
        onTouched?.Invoke();

        // Remove gift from world
        World.instance.listGifts.list.Remove(giftData);
        World.instance.SaveGifts();

        // Feedback for gift tapping
        SoundController.instance.PlaySound(Sounds.BoxOpen, 1, false, 0, 0);
        Instantiate(World.instance.prefabStarExplode, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void Update()
    {
        scale = Mathf.SmoothDamp(scale, 1, ref scaleVelocity, scaleSmoothTime);

        transform.localScale = Vector3.one * scale;

        if (scaleByZ != null)
        {
            // Pulses between 1x and 1.08x the start value. The sine runs at 360 degrees per
            // second, one cycle each second, and is mapped from -1..1 to 0..1, then scaled by
            // 0.08.
            scaleByZ.scaleMultiplier = startZScale * (1 + (Mathf.Sin((Time.time - .5f) * 90 * Mathf.Deg2Rad * 4) + 1) / 2 * .08f);
        }
    }
}
