using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAnimatedButton : MonoBehaviour {
    public float clickScale = 0.6f;
	public float startScale = 1.0f;

	[HideInInspector]
	public bool clicked = false;
    bool animationDone = false;
    bool animationStarted = false;

    // Button pressed
	public void ClickEvent()
	{
		clicked = true;

        if (!animationStarted)
        {
            animationDone = false;
            
            // code added later (KEEP LOOP BUTTON ACTIVE)
            if (GetComponent<LoopScale>())
            {
                iTween.Stop(this.gameObject);
            }
             
                iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(clickScale, clickScale, clickScale), "time", 0.2f, "oncomplete", "MarkAsDone"));
        }
	}
    
            
	private void MarkAsDone() // มาร์คด้วยกรับ ทำเพื่อให้จบแอนิเมชั่นที่กำหนดเพื่อดำเนินตัวถัดไป 
	{
        animationDone = true;

        // If button was released, do return animation, if not, wait for another press
        if (!clicked) { 
            ReleaseEvent();
        }
	}

    void CheckForAnimResume()
    {
        // code added later (KEEP LOOP BUTTON ACTIVE)
        if (GetComponent<LoopScale>())
        {
            GetComponent<LoopScale>().Start();
        }
    }

    // Button released
    public void ReleaseEvent() // Button Release 
	{
		clicked = false;

        if (animationDone)
        {
            iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(startScale, startScale, startScale), "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "CheckForAnimResume"));

        }
	}
}
