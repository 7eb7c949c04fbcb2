/*
 * A click flushes the toilet and plays a press effect. The button first scales elastically to
 * clickScale over 0.2 s. The tween's completion message then runs ScaleBack, which returns it over
 * 0.5 s to the scale saved at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CalneNor;

public class ToiletButton : MonoBehaviour
{
    public ToyToilet toilet;
    public Vector2 clickScale;
    private Vector3 originalScale;
    // Start is called before the first frame update
    void Start()
    {
        originalScale = transform.localScale;
    }

    public void OnClick()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(clickScale.x, clickScale.y), "easetype", iTween.EaseType.easeOutElastic, "time", 0.2f, "oncomplete", "ScaleBack"));
        toilet.FlushToilet();
    }

    void ScaleBack()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(originalScale.x, originalScale.y), "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f));
    }
}
