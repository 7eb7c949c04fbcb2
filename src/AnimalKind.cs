/*
 * Pairs a kind name with an integer code, both set by the constructor and settable afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class AnimalKind
{
    public string kind_string
    {
        get;
        set;
    }
    public int kind_hex
    {
        get;
        set;
    }

    public AnimalKind(string _kind_string, int _kind_hex)
    {
        kind_string = _kind_string;
        kind_hex = _kind_hex;
    }
}
