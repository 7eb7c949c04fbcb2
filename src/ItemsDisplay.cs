using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class RoomItem
{
    public string name;
    public GameObject item;
    public bool pending;
    public bool claimed;
}

public class ItemsDisplay : MonoBehaviour
{
    [Header("--------------------- Legacy stuff ---------------------")]
    public GameObject[] sortedObjects;

    [Space(5), Header("--------------------- New stuff ---------------------")]
    public List<RoomItem> roomItems;

    [Space(5)]
    public ToyToilet toiletObject;

    public static ItemsDisplay instance;
    private void Awake()
    {
        instance = this;
        HideAll();
    }

    public ToyToilet GetToiletItem()
    {
        return toiletObject;
    }

    /// <summary>
    /// Getting a pending item that is to become unlocked
    /// </summary>
    /// <returns> obj to be unlocked</returns>
    public GameObject GetNextItemInLine()
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            if (!roomItems[i].claimed && !roomItems[i].pending)
            {
                roomItems[i].pending = true;
                CalneNor.SavedData.SetInt("Item_" + roomItems[i].name + "_pending", 1);
                return roomItems[i].item;
            }
        }
        return null;
    }

    /// <summary>
    /// Modify item's status in data from pending to claimed
    /// </summary>
    /// <param name="_name"></param>
    public void SetItemOwnedByName(string _name)
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            if(roomItems[i].name == _name)
            {
                roomItems[i].claimed = true;
                roomItems[i].pending = false;
                CalneNor.SavedData.SetInt("Item_" + _name + "_claimed", 1);
                CalneNor.SavedData.SetInt("Item_" + _name + "_pending", 0);
            }
        }
    }

    /// <summary>
    /// Get item's string identifier by its GameObject
    /// </summary>
    /// <param name="_go"> obj to be searched for</param>
    /// <returns> identifier</returns>
    public string GetToyGiftNameByItem(GameObject _go)
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            if(roomItems[i].item == _go)
            {
                return roomItems[i].name;
            }
        }
        return "";
    }

    /// <summary>
    /// Check if there's any item yet to be revealed
    /// </summary>
    /// <returns> true if there's one</returns>
    public bool LockedItemExists()
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            if (!roomItems[i].claimed && !roomItems[i].pending)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Count how many items are already unlocked
    /// </summary>
    /// <returns> total count</returns>
    public int ClaimedItemCount()
    {
        int count = 0;
        for (int i = 0; i < roomItems.Count; i++)
        {
            if (roomItems[i].claimed)
                ++count;
        }
        return count;
    }

    /// <summary>
    /// Used by the camera movement for confining it when needed
    /// </summary>
    /// <returns>x is the max left point, y is the max right point</returns>
    public Vector2 GetMinMax()
    {
        float min = 0;
        float max = 0;
        Vector2 retVal = new Vector2(min, max);
        for (int i = 0; i < roomItems.Count; i++)
        {
            if(roomItems[i].item.transform.position.x < min && roomItems[i].claimed)
            {
                min = roomItems[i].item.transform.position.x;
            }
            if (roomItems[i].item.transform.position.x > max && roomItems[i].claimed)
            {
                max = roomItems[i].item.transform.position.x;
            }
            retVal.x = min;
            retVal.y = max;
        }
        return retVal;
    }

    /// <summary>
    /// Check saved data for each item, show the claimed ones and hide the rest
    /// </summary>
    private void DisplayUnlockedItems()
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            if(CalneNor.SavedData.GetInt("Item_" + roomItems[i].name + "_claimed") == 1)
            {
                roomItems[i].claimed = true;
                roomItems[i].item.SetActive(true);
            }
            else
            {
                roomItems[i].claimed = false;
                roomItems[i].item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Display unlocked items + handle some specific for the toilet sounds
    /// </summary>
    public void DisplayItems()
    {
        DisplayUnlockedItems();

        //This must happen after items display, as some of that is the AIPattern datas which are needed when ticking it.
        AIManager.instance.LoadToiletTimeout();
    }

    /// <summary>
    /// Hiding everything by default, revealing unlocked ones are handled by the DisplayUnlockedItems()
    /// </summary>
    private void HideAll()
    {
        for (int i = 0; i < roomItems.Count; i++)
        {
            roomItems[i].item.SetActive(false);
        }
    }
}
