using UnityEngine;
using UnityEngine.UI;

public class LerpColor : MonoBehaviour
{
    public Color startColor = Color.white;
    public Color endColor = Color.red;

    [Header("Assign Image Or SpriteRenderer, depending on object type.")]
    public Image image;
    public SpriteRenderer sprite;

    public int lerpCount = 1;
    public float lerpSpeed = 5;

    private float defaultTimer = -0.01f;
    private float lerpDuration = 1.0f;
    private float lerpTimer = 0;
    private int lerpCounter = 0;
    private int lerpMultiplier = 1;
    private const int pingPong = 2;

    private Color lerpedColor = Color.white;

    public LerpState lerpState;

    private float delayTime, delayTimer;

    // Use this for initialization
    private void Start()
    {
        // Start with lerp instantly
        if (lerpState == LerpState.Lerp)
        {
            StartLerp();
        }
    }

    /// <summary>
    /// This functions allows you to customize this class to your needs, allowing a lot of freedom without to many variables.
    /// 
    /// LERP STATES
    /// Lerp : Once called, colors will be lerped until endless.
    /// Delay : Countdown before starts lerping. Must pass it to start lerping with Lerp state.
    /// Neutral : when called, lerping and delaying will be stopped immediately.
    /// 
    /// </summary>
    /// <param name="_lerpState"></param>
    /// <param name="_lerpSpeed"></param>
    /// <param name="_lerpCount"></param>
    public void StartCustomLerp (LerpState _lerpState = LerpState.Lerp, float _lerpSpeed = 5f, int _lerpCount = 2)
    {
        lerpState = _lerpState;
        lerpSpeed = _lerpSpeed;
        lerpCount = _lerpCount;
    }

    // Start lerping instantly
    public void StartLerp()
    {
        lerpTimer = defaultTimer;
        lerpState = LerpState.Lerp;
    }

    // Start delay first
    public void StartLerp(float _delay)
    {
        delayTime = _delay;
        delayTimer = 0;
        lerpTimer = defaultTimer;
        lerpState = LerpState.Delay;
    }
    // Stop lerping
    public void EndLerp()
    {

        lerpState = LerpState.Neutral;
        lerpedColor = startColor;
        ApplyColor(startColor);
        lerpCounter = 0;
        lerpTimer = defaultTimer;
    }


    // Apply lerped color to sprite or image
    void ApplyColor(Color _color)
    {
        if (image != null)
        {
            image.color = _color;
        }

        if (sprite != null)
        {
            sprite.color = _color;
        }

    }

    // Update is called once per frame
    private void Update()
    {
        switch (lerpState)
        {
            case LerpState.Delay:
                delayTimer += Time.deltaTime;
                if (delayTimer >= delayTime)
                {
                    StartLerp();
                }
                break;

            case LerpState.Lerp:
                lerpTimer += Time.deltaTime * lerpSpeed;
                if (lerpTimer > lerpDuration * pingPong)
                {
                    lerpTimer = defaultTimer;
                    lerpCounter++;
                }

                if (lerpCounter >= lerpCount && lerpCount != 0)
                {
                    EndLerp();
                    break;
                }

                float lerpDestination = Mathf.PingPong(lerpTimer, 1.0f);
                // Lerping colors
                lerpedColor = Color.Lerp(startColor, endColor, lerpDestination);

                // Applying lerped color 
                ApplyColor(lerpedColor);
                break;
        }
    }
}
