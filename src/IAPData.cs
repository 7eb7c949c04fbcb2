/*
 * Serializable record of one in-app product's id, purchase flag and display price. SetPurchased
 * only ever sets the flag to true.
 */
using UnityEngine;

[System.Serializable]
public class IAPData {

    public IAPData(string _id, bool _purchased, string _priceStr)
    {
        id = _id;
        purchased = _purchased;
        priceString = _priceStr;
    }

    public string id;
    public bool purchased;
    public string priceString;

    internal void SetPurchased()
    {
        if (purchased) //no longer process repeat purchases
        {
            return;
        }
        purchased = true;
    }

}
