/*
 * Serializable holder for a score, a high score, the coins collected and a skin type.
 */
using UnityEngine;

[System.Serializable]
public class RewardData
{
    public int score;
    public int highscore;
    public int coinsCollected;
    public AnimalTypes skinName;
}
