/*
 * When a rating component is assigned, points it at the store page for this channel's package.
 * Once rating finishes, it awards 30 coins at this object's position and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;
using CalneNor;

public class SetFiveStar : MonoBehaviour
{
    public FiveStarRateScript fiveStar;

    void Awake()
    {
        if (fiveStar != null)
        {
            fiveStar.url = "market://details?id=" + CommonTemplate.Tem(WJUtils.GetChannelName()).PACKAGE_NAME;
            // 五星评价
            fiveStar.OnFinishRate = () =>
            {
                World.coinsBar.AddCoins(30, transform.position);
                gameObject.SetActive(false);
            };
        }
    }
}
