/*
 * Copies unlocks from the legacy index-based SavedData keys into per-name claimed flags, only
 * once, guarded by ItemMigrationHappened. Each unlocked legacy object is matched by GameObject
 * name against the room items, so ItemsDisplay.instance must already be set.
 */
using UnityEngine;

public class ItemSystemMigrator : MonoBehaviour
{
    public static ItemSystemMigrator instance;
    private void Awake()
    {
        instance = this;
    }

    public void TryMigrateItems()
    {
        if (CalneNor.SavedData.GetInt("ItemMigrationHappened") == 0)
        {
            for (int i = 0; i < ItemsDisplay.instance.sortedObjects.Length; i++)
            {
                if (CalneNor.SavedData.GetInt("SortedItemUnlocked" + i) == 1)
                {
                    SetNewItemAsClaimed(ItemsDisplay.instance.sortedObjects[i].name);
                }
            }
            CalneNor.SavedData.SetInt("ItemMigrationHappened", 1);
        }
    }

    void SetNewItemAsClaimed(string _name)
    {
        // Only the first room item with that name is claimed; with no match, that unlock is not
        // carried over.
        for (int i = 0; i < ItemsDisplay.instance.roomItems.Count; i++)
        {
            if(ItemsDisplay.instance.roomItems[i].name == _name)
            {
                CalneNor.SavedData.SetInt("Item_" + ItemsDisplay.instance.roomItems[i].name + "_claimed", 1);
                ItemsDisplay.instance.roomItems[i].claimed = true;
                break;
            }
        }
    }
}
