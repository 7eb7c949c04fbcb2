/*
 * Each frame, when the reported channel name equals the one checked here, shows panel and hides
 * both logos, the health notice and the text; for other channels nothing is changed.
 */
using UnityEngine;

public class ChannelControl : MonoBehaviour
{
    public GameObject panel;
    public GameObject logo_En;
    public GameObject logo_Zh;
    public GameObject healthNotice;
    public GameObject text;

    void Update()
    {
        if (WJUtils.GetChannelName() == "HUAWEI")
        {
            panel.SetActive(true);
            logo_En.SetActive(false);
            logo_Zh.SetActive(false);
            healthNotice.SetActive(false);
            text.SetActive(false);
        }
        
        
    }
}
