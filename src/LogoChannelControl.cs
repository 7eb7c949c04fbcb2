/*
 * In Awake, shows the alternate logo only for one named channel and the default logo for every
 * other channel; both references must be assigned.
 */
using UnityEngine;

public class LogoChannelControl: MonoBehaviour
{
    public GameObject logo;
    public GameObject logo_HUAWEI_GAME;

    void Awake()
    {
        if (WJUtils.GetChannelName() == "HUAWEI_GAME")
        {
            logo.SetActive(false);
            logo_HUAWEI_GAME.SetActive(true);
        }
        else
        {
            logo.SetActive(true);
            logo_HUAWEI_GAME.SetActive(false);
        }
    }
}
