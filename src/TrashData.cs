/*
 * Serializable trash item with ground-plane x and z, a type byte and a coin amount. go is not
 * serialized.
 */
using System;
using UnityEngine;

[Serializable]
public class TrashData
{
    public float x, z;
    public byte type;
    public byte coinAmount;
    [NonSerialized]
    public GameObject go;

    public TrashData(float x, float z, byte type, byte coinAmount)
    {
        this.x = x;
        this.z = z;
        this.type = type;
        this.coinAmount = coinAmount;
    }
}
