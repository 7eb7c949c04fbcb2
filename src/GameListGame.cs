/*
 * Drives one game-list entry as either playable or locked. Enable routes the button to
 * buttonFunction, sets click scale 0.75, hides the lock and shows full white. Disable routes it to
 * OnClickInactive, sets click scale 1, shows the lock and greys both images. Each switch clears
 * all listeners first, so only one handler is attached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameListGame : MonoBehaviour
{
    public UnityEngine.UI.Button mainButton;
    public Image backgroundImage;
    public Image gameImage;
    public LerpScale inactiveScaleFeedback;
    public LerpColor inactiveColorFeedback;
    public GameObject gameLock;
    public UIAnimatedButton animatedButton;
    public UnityEvent buttonFunction;

    /// <summary>
    /// Assigned in OnEnable, so the grey used by Disable depends on OnEnable having run first.
    /// </summary>
    private Color inactiveColor;

    private void OnEnable()
    {
        inactiveColor = new Color(.698f, .698f, .698f, 1);
    }

    /// <summary>
    /// Activate shake and feedback when clicking on inactive game
    /// </summary>
    public void OnClickInactive()
    {
        if(inactiveScaleFeedback != null)
        {
            inactiveScaleFeedback.StartLerp();
        }

        if(inactiveColorFeedback != null)
        {
            inactiveColorFeedback.StartLerp();
        }

        // The sound plays even when neither feedback component is assigned.
        SoundController.instance.PlaySound(Sounds.NotEnough, 1, false, 0, 0);
    }

    /// <summary>
    /// Cache game as innactive
    /// </summary>
    public void Disable()
    {
        mainButton.onClick.RemoveAllListeners();
        mainButton.onClick.AddListener(OnClickInactive);
        animatedButton.clickScale = 1;
        gameLock.SetActive(true);

        SetImageColor(false);
    }

    /// <summary>
    /// Cache game as active
    /// </summary>
    public void Enable()
    {
        mainButton.onClick.RemoveAllListeners();
        // Binding Invoke means listeners added to buttonFunction later still run on click.
        mainButton.onClick.AddListener(buttonFunction.Invoke);
        animatedButton.clickScale = .75f;
        gameLock.SetActive(false);

        SetImageColor(true);
    }

    private void SetImageColor(bool _active)
    {
        if(_active)
        {
            backgroundImage.color = Color.white;
            gameImage.color = Color.white;
        }
        else
        {
            backgroundImage.color = inactiveColor;
            gameImage.color = inactiveColor;
        }
    }
}
