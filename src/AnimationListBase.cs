/*
 * Subclasses override Init to build and return a controller; the base returns null.
 */
using UnityEngine;

public class AnimationListBase : MonoBehaviour
{
    [HideInInspector]
    public SpineAnimationsController actions;

    virtual public SpineAnimationsController Init()
    {
        return null;
    }
}
