/*
 * Serializable record of a seat number, plus flags for showing a timer and entering on collision.
 */
using UnityEngine;

[System.Serializable]
public class BedSeatData
{
    public int seat;
    public bool showTimer;
    public bool enterOnCollision;

    public BedSeatData(int _seat, bool _showTimer , bool _enterOnCollision)
    {
        seat = _seat;
        showTimer = _showTimer;
        enterOnCollision = _enterOnCollision;
    }
}
