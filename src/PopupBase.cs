/*
 * Runs a base popup state machine. Start applies defaultState; Show sets BeginShow, and Update
 * grows the scale with SmoothDamp until it reaches 1 and turns Active. Hide sets BeginHide, which
 * the next Update turns into Inactive while deactivating the object. Subclasses override Show,
 * Hide, Init and Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBase : MonoBehaviour
{
    public PopupState state;
    public PopupState defaultState = PopupState.BeginHide;

    [HideInInspector]
    public float smoothTime = 0.1f;

    [HideInInspector]
    public float scale;

    [HideInInspector]
    public float velocity;


    private void Awake()
    {
    }
    public virtual void Start()
    {
        state = defaultState;
        if (state == PopupState.BeginHide)
        {
            Hide();    
        }
        else if(state == PopupState.BeginShow)
        {
            Show();
        }
    }

    public virtual void Init()
    {
    }
    public virtual void Hide()
    {
        state = PopupState.BeginHide;
    }

    public virtual void Show()
    {
        
        state = PopupState.BeginShow;
        
        // The grow restarts from zero; one damping step runs here so the popup starts small rather
        // than at its last scale.
        scale = 0;


        scale = Mathf.SmoothDamp(scale, 1, ref velocity, smoothTime);
        transform.localScale = Vector3.one * scale;
        gameObject.SetActive(true);
    }

    public virtual void Update()
    {
        switch (state)
        {
            
            case PopupState.BeginShow:
                scale = Mathf.SmoothDamp(scale, 1, ref velocity, smoothTime);
                transform.localScale = Vector3.one * scale;

                if (scale >= 1)
                {
                    state = PopupState.Active;
                }
                break;
            case PopupState.BeginHide:
                state = PopupState.Inactive;
                gameObject.SetActive(false);
                break;
        }
    }

   






}
