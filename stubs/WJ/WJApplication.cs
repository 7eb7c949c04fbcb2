// Stand-in for the maker's WJApplication: the launch object's base script, whose Awake calls SuperOnAwake.
using UnityEngine;

public class WJApplication : MonoBehaviour
{
    void Awake() => SuperOnAwake();

    protected virtual void SuperOnAwake() { }
}
