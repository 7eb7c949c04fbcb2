/*
 * Shows a thought bubble with one sprite icon, which grows in and out through SmoothDamp scaling.
 * Show and ShowEmoji set the icon, type and display time. Update drives the scale and enables the
 * collider only while shown, and on_loop hides Communicate and AdultFeed bubbles once their time
 * runs out. Feed and GrowUp bubbles stay until Hide is called, and GrowUp also pulsates.
 */
using UnityEngine;

public class MindBubble : MonoBehaviour {

    public float smoothTime = 0.2f;
    public float maxScale = 2f;
    public float pulsateScale = 0.25f;
    public float pulsateFrequency = 4f;

    public Sprite[] icons;
    public Sprite[] communicateIcons;
    public SpriteRenderer iconPlaceholder;
    public GameObject goPostcard;

    public float displayTime;
    float displayTimer;
    float customTime;


    public MindBubbleType bubleType;

    private MindBubbleDisplayState displayState;

    const float CONST_MAX_SIZE = 90f;

    private float scale;
	private float velocity;

    public AnimalBabyBehaviour animalBaby;
    public AnimalBehaviour animal;
    public BoxCollider2D myCollider;

	// Use this for initialization
	void Start () {

        // A Show call made before Start keeps the bubble visible; otherwise it starts hidden.
        if(displayState != MindBubbleDisplayState.Show) {
            Hide();
        }
    }

    void Awake()
    {
        // Starting at zero scale makes the bubble grow in from nothing the first time it is shown.
        this.transform.localScale = Vector3.zero;
    }


    /// <summary>
    /// Picks from communicateIcons and sizes the icon with SetImage; any non-zero _customTime
    /// replaces displayTime, and the bubble always times out as Communicate.
    /// </summary>
    public void ShowEmoji(int _state, float _customTime = 0.0f) {

        customTime = displayTime;
        if (_customTime != 0) {
            customTime = _customTime;
        }

        displayTimer = 0f;
        SetImage(communicateIcons[_state]);

        this.bubleType = MindBubbleType.Communicate;
        this.displayState = MindBubbleDisplayState.Show;

    }

    void SetImage(Sprite _sprite) {

        // Scales the icon so the longer side of its rect maps to CONST_MAX_SIZE: for a 180x45
        // sprite the scales are 2 and 0.5, and the smaller 0.5 is used.
        float newHScale = CONST_MAX_SIZE / _sprite.rect.height;
        float newWScale = CONST_MAX_SIZE / _sprite.rect.width;

        float newScale = newHScale;
        if(newHScale > newWScale) {
            newScale = newWScale;
        }

        iconPlaceholder.sprite = _sprite;
        iconPlaceholder.transform.localScale = Vector2.one;

        iconPlaceholder.transform.localScale = new Vector2(iconPlaceholder.transform.localScale.x * newScale, iconPlaceholder.transform.localScale.y * newScale);

    }

    /// <summary>
    /// A _customTime of 0 keeps displayTime and -1 means float.MaxValue, so the bubble never times
    /// out; other values are used as seconds. Unlike ShowEmoji, this leaves the icon's scale as it
    /// is.
    /// </summary>
    public void Show(int _state, float _customTime = 0.0f, bool postcard =false)
    {
        
        customTime = displayTime;
        if (_customTime!=0) {
            customTime = _customTime;
        }
        if(_customTime == -1) {
            customTime = float.MaxValue;
        }

        displayTimer = 0f;

        iconPlaceholder.sprite = icons[_state];
        // A postcard hides the icon, and the postcard object is only toggled when animal is set.
        iconPlaceholder.gameObject.SetActive(postcard == false);


        if(animal != null) {
            goPostcard.SetActive(postcard);
            if (postcard) {
                SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
            }
        }
        

        SetBubbleType(_state);

        this.displayState = MindBubbleDisplayState.Show;


    }

    /// <summary>
    /// States map as 0 Feed, 1 AdultFeed, 3 GrowUp and 4 to 6 Communicate; any other value, such as
    /// 2, keeps the previous type.
    /// </summary>
    void SetBubbleType(int _state) {
        if(_state == 0) {
            this.bubleType = MindBubbleType.Feed;
            return;
        }
        if(_state == 1) {
            this.bubleType = MindBubbleType.AdultFeed;
            return;
        }
        if(_state == 3) {
            this.bubleType = MindBubbleType.GrowUp;
            return;
        }
        if(_state == 6 || _state == 5 || _state == 4) {
            this.bubleType = MindBubbleType.Communicate;
            return;
        }
    }


    public void OnTouch(DorvaraTouch _touch)
    {
        if(animalBaby!=null) {
            animalBaby.OnTouch(_touch);
        }
    }

    public void Hide() {

        this.displayState = MindBubbleDisplayState.Hide;
        displayTimer = 0f;

    }

    public bool IsShowing() {
        return this.displayState == MindBubbleDisplayState.Show;
    }

    public bool CanGrowUp()
    {

        return this.bubleType == MindBubbleType.GrowUp;

    }

    void Update() {


        // GrowUp adds a sine wobble: with the defaults, the target swings between 1.75 and 2.25.
        float pulsate = this.bubleType== MindBubbleType.GrowUp ? Mathf.Sin(Time.time * pulsateFrequency) * pulsateScale : 0f;
		float _targetScale = this.displayState == MindBubbleDisplayState.Show ? maxScale + pulsate : 0;

        // A hidden bubble that is still shrinking away already has its collider off.
        myCollider.enabled = this.displayState == MindBubbleDisplayState.Show;

		this.scale = Mathf.SmoothDamp(this.scale, _targetScale, ref velocity, smoothTime);

		this.transform.localScale = Vector3.one * scale;

        on_loop();


    }

    void on_loop()
    {


        switch (this.displayState)
        {
            case MindBubbleDisplayState.Show:

                switch (this.bubleType)
                {
                    case MindBubbleType.Feed:
                        break;
                    case MindBubbleType.GrowUp:
                        break;
                    case MindBubbleType.Communicate:


                        displayTimer += Time.deltaTime;

                        if (displayTimer >= customTime)
                        {

                            this.Hide();
                        }
                        break;
                    case MindBubbleType.AdultFeed:



                        displayTimer += Time.deltaTime;

                        if (displayTimer >= customTime)
                        {

                            this.Hide();
                        }
                        break;
                }


                break;
            default:
                break;
        }
    }
}
