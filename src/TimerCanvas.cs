/*
 * Holds the text and the progress transform of a UI timer panel that SpeedUpTimer writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerCanvas : MonoBehaviour
{
    public Text timeLeft;
    public Transform maskedProgress;

    void Start()
    {
    }

    void Update()
    {
    }
}
