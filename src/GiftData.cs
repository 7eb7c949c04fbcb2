/*
 * Serializable record of one gift: its ground-plane x and z, a type byte, a coin amount and a
 * name. go holds the scene object and is not serialized.
 */
using System;
using UnityEngine;

[Serializable]
public class GiftData
{
    public float x, z;
    public byte type;
    public byte coinAmount;
    public string giftName;
    [NonSerialized]
    public GameObject go;

    public GiftData(float x, float z, byte type, byte coinAmount, string giftName)
    {
        this.x = x;
        this.z = z;
        this.type = type;
        this.coinAmount = coinAmount;
        this.giftName = giftName;
    }
}
