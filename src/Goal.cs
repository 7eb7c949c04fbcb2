/*
 * Marks the goal as the last player, so taps on it become shots.
 */
using UnityEngine;

[SelectionBase]
public class Goal : Player
{
    public static Goal instance;

    public Transform maxTopPos;
    public Transform minBotPos;

    public override void Start()
    {
        instance = this;

        last = true;
    }
}
