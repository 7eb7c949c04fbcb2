/*
 * The launch screen's progress bar, on the launch scene's "Canvas". ProgressTo fills the bar to
 * the given part, from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchSceneScript : MonoBehaviour
{
    public Image progressBar;

    public void ProgressTo(float progress)
    {
        if (progressBar != null)
        {
            progressBar.fillAmount = Mathf.Clamp01(progress);
        }
    }
}
