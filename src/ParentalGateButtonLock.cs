using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Class is responsible for locking the UI button behind a parental gate.
/// To use it, simply add the script to a button and set what should happen on which event.
/// </summary>
public class ParentalGateButtonLock : MonoBehaviour
{

    /// <summary>
    /// Event is invoked when user answers correct
    /// </summary>
    [Header("Event is invoked when user answers correct")]
    public UnityEvent onCorrectAnswer;

    /// <summary>
    /// Event is invoked when user answers wrong
    /// </summary>
    [Header("Event is invoked when user answers wrong")]
    public UnityEvent onWrongAnswer;

    /// <summary>
    /// Event is invoked when user press close button
    /// </summary>
    [Header("Event is invoked when user press close button")]
    public UnityEvent onClose;

}
