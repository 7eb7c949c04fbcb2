using CalneNor;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public Text jumperScore;
    public bool clickSuccessful = false;

    protected void Awake()
    {
        WJUtils.ShowBanner();
    }

    public void InitPopupData(RewardData rewardData)
    {
        this.jumperScore.text = rewardData.score.ToString();
    }
}
