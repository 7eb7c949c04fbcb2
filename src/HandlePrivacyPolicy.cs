using UnityEngine;

public class HandlePrivacyPolicy : MonoBehaviour
{
    void Start()
    {
        #if TORVILOR
            gameObject.SetActive(false);
        #endif
    }

    public void ShowPrivacyPolicy()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        if (TORVILOR.WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese)
            WJUtils.OpenURL("https://www.publisher.example/privacy_policy_zh.html");
        else if (TORVILOR.WJChannelUtils.GetLanguageByChannel() == SystemLanguage.English)
            WJUtils.OpenURL("https://www.publisher.example/privacy_policy.html");
    }
}
