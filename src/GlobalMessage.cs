/*
 * Singleton popup that hides itself in Awake, is shown through static Show and hides after
 * visibleTime seconds or on click.
 */
using UnityEngine;

public class GlobalMessage : MonoBehaviour
{
    public LerpScale lerpScale;
    public static GlobalMessage instance;
    private float visibleTimer;
    private float visibleTime = 3;

    private void Awake()
    {
        instance = this;
        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates and restarts the 3-second timer, so calling it while visible extends the display.
    /// </summary>
    public static void Show(string _message = null)
    {
        instance.gameObject.SetActive(true);
        instance.visibleTimer = 0;
    }

    public static void Hide()
    {
        instance.gameObject.SetActive(false);
        instance.visibleTimer = 0;
    }

    public void HideOnClick()
    {
        gameObject.SetActive(false);
        visibleTimer = 0;
    }

    public static bool IsActive()
    {
        // Returns false until an instance has registered in Awake.
        if (instance == null) { return false; }

        return instance.gameObject.activeSelf;
    }

    public void Update()
    {
        if (gameObject.activeSelf)
        {
            visibleTimer += Time.deltaTime;

            if (visibleTimer >= visibleTime)
            {
                Hide();
            }
        }
    }
}
