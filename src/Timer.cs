/*
 * A world-space countdown that shows the time left until targetTime, fills a progress bar from
 * startTime, and can be tapped. skipMinutes moves the current time forward in every calculation,
 * so raising it through SetSkipMinutes shortens the wait without changing targetTime. SetTime
 * starts the countdown and saves or reloads startTime under a save key, and IsDone reports
 * completion once.
 */
using System;
using UnityEngine;
using TMPro;
using CalneNor;

public class Timer : MonoBehaviour
{
    public TextMeshPro timerText;
    public GameObject box;
    public DateTime targetTime;
    public bool started;
    public bool showing;
    public BoxCollider2D myCollider;
    public Transform progressBar;
    public DateTime startTime;
    public bool matchingTimer;
    public double skipMinutes;
    DateTime skippedTime;

    void Awake()
    {
        // Moves the timer up to its grandparent while keeping its world position.
        transform.SetParent(transform.parent.parent, true);
    }

    void Start()
    {
        // The net scale is 1.1, whatever scale was set before.
        transform.localScale = Vector3.one;
        transform.localScale *= 1.1f;
        timerText.transform.localScale *= .9f;
        // The collider and Touchable are added at runtime, so taps reach Touchable.Touch with type
        // Timer and a reference back to this timer.
        myCollider = gameObject.AddComponent<BoxCollider2D>();
        myCollider.isTrigger = true;
        myCollider.size = new Vector2(1.25f, .8f);
        Touchable touchable = gameObject.AddComponent<Touchable>();
        touchable.type = TouchableTypes.Timer;
        touchable.timer = this;
    }

    void Update()
    {
        // Taps register only while the timer is shown.
        myCollider.enabled = showing;
        UpdateText();
    }

    void UpdateText()
    {
        var timeCalc = targetTime - DateTime.Now.AddMinutes(skipMinutes);
        var hours = 0;

        int min = (int)(timeCalc.TotalSeconds / 60);
        // Same ceiling and carry as in SpeedUpTimer: a remainder of 59.4 seconds becomes 60 and is
        // carried into the next minute.
        int secs = (int)System.Math.Ceiling(timeCalc.TotalSeconds % 60);

        if (secs == 60)
        {
            secs = 0;
            min += 1;
        }

        while (min >= 60)
        {
            min -= 60;
            hours++;
        }

        string prefix = hours <= 9 ? "0" : "";
        string hoursText = prefix + hours.ToString("0") + ":";
        // The TextMesh Pro mspace tag gives every character a fixed width, so the text does not
        // jitter as it counts down.
        timerText.text = "<mspace=0.6em>" + (hours>0 ? hoursText : "") + (min <= 9 ? "0" : "") + min.ToString("0") + ":" + (secs < 10 ? "0" : "") + secs;
        if (showing)
        {
            if ((targetTime - startTime).TotalSeconds > 0)
            {
                var progress = (DateTime.Now.AddMinutes(skipMinutes) - startTime).TotalSeconds;
                progress = progress / (targetTime - startTime).TotalSeconds;
                // The bar's x scale is the elapsed fraction: 0 at startTime and 1 at targetTime.
                progressBar.localScale = new Vector3((float)progress, 1, 1);
            }
        }
    }

    void SetText(float timer)
    {
        int min = (int)(timer / 60);
        // Unlike UpdateText, this truncates the seconds instead of rounding them up.
        int secs = (int)(timer % 60);
        timerText.text = (min < 10 ? "0" : "") + min + ":" + (secs < 10 ? "0" : "") + secs;
    }

    public void SetSkipMinutes(double _skipMinutes)
    {
        skipMinutes = _skipMinutes;
    }

    public void SetTime(DateTime time, bool load, string saveKey)
    {
        targetTime = time;
        started = true;
        showing = true;

        // With load set, startTime is parsed from the string saved under saveKey, so progress carries
        // over between sessions; otherwise the current time is saved under that key.
        if (load)
            startTime = DateTime.Parse(SavedData.GetString(saveKey, null));
        else
        {
            startTime = DateTime.Now;
            SavedData.SetString(saveKey, startTime.ToString());
        }

        UpdateText();
    }

    public void SetTime(TimeSpan time, bool load, string saveKey)
    {
        // The target is counted from now, while startTime may still be loaded from an earlier
        // save.
        targetTime = DateTime.Now.Add(time);
        started = true;
        showing = true;

        if (load)
            startTime = DateTime.Parse(SavedData.GetString(saveKey, null));
        else
        {
            startTime = DateTime.Now;
            SavedData.SetString(saveKey, startTime.ToString());
        }
        UpdateText();
    }

    public bool IsDone()
    {
        // Returns true only once, because started is cleared; later calls return false until
        // SetTime runs again.
        if (DateTime.Now.AddMinutes(skipMinutes) >= targetTime && started)
        {
            started = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Show and Hide switch the renderers and the bar together with showing, which also turns the
    /// tap collider on or off on the next Update.
    /// </summary>
    public void Show()
    {
        showing = true;
        timerText.GetComponent<MeshRenderer>().enabled = true;
        box.GetComponent<SpriteRenderer>().enabled = true;
        progressBar.parent.gameObject.SetActive(true);
    }

    public void Hide()
    {
        showing = false;
        timerText.GetComponent<MeshRenderer>().enabled = false;
        box.GetComponent<SpriteRenderer>().enabled = false;
        progressBar.parent.gameObject.SetActive(false);
    }
}
