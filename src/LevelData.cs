/*
 * One basket of the basketball game: where the basket hangs, its size and how it moves, and the
 * reward it pays. coinValue is the number of coins shown around the basket (1 to 5), each paying
 * one coin when an animal goes through; a Gift reward shows the gift sprite instead of the coin.
 */
[System.Serializable]
public class LevelData
{
    public BasketSize basketSize = BasketSize.Large;
    public BasketPosition basketPosition = BasketPosition.Middle;
    public BasketMovement basketMovement = BasketMovement.None;
    public RewardType rewardType = RewardType.Coin;
    public int coinValue = 1;
}
