/*
 * Sets up a basketball reward from level data: it keeps the coin value and reward type and shows
 * either the coin or the gift sprite. Show and Hide switch its GameObject on and off.
 */
using UnityEngine;

public class BasketballReward : MonoBehaviour
{
    public int coinValue;
    public RewardType rewardType;

    public Sprite coinSprite;
    public Sprite giftSprite;

    public SpriteRenderer spriteRenderer;

    public void InitReward(LevelData _levelData)
    {
        coinValue = _levelData.coinValue;
        // The coin sprite is the default, so any reward type other than Coin or Gift shows it.
        var sprite = coinSprite;
        rewardType = _levelData.rewardType;
        switch (rewardType)
        {
            case RewardType.Coin:
                sprite = coinSprite;
                break;
            case RewardType.Gift:
                sprite = giftSprite;
                break;
        }

        SetImage(sprite);
    }

    void SetImage(Sprite _sprite)
    {
        spriteRenderer.sprite = _sprite;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
