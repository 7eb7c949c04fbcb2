/*
 * Reports whether an item is claimed. It initialises saved data if needed, then checks whether the
 * integer saved under the GameObject's name equals 1.
 */
using UnityEngine;
using CalneNor;

public class Item : MonoBehaviour
{
    public bool IsClaimed()
    {
        if (SavedData.player_id == null)
            SavedData.Init();

        int claimed = SavedData.GetInt("Item_" + gameObject.name + "_claimed", 0);
        return (claimed == 1);
    }
}
