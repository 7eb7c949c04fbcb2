// Stand-in for the maker's five-star rating prompt: Rate opens the store url (logged) and calls OnFinishRate.
using System;
using UnityEngine;

public class FiveStarRateScript : MonoBehaviour
{
    public string url;
    public Action OnFinishRate;

    /// The rate action (a scene wires its button here).
    public void Rate()
    {
        Application.OpenURL(url);
        OnFinishRate?.Invoke();
    }
}
