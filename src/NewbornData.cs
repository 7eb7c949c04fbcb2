/*
 * Serializable pair of a feeding count and a sleep duration.
 */
using System;

[Serializable]
public class NewbornData
{
    public int feedingCount;
    public float sleepDuration;
}
