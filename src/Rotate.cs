/*
 * Spins the object continuously about one axis through a linear iTween loop of 1.5 seconds per
 * intensity step; the lowercased axis name is the iTween key.
 */
using UnityEngine;
using UnityEngine.Animations;

public class Rotate : MonoBehaviour
{
    public Axis rotationAxis = Axis.Z;
    public float intensity = 3;

    private void Start()
    {
        RotateOnce();
    }

    private void RotateOnce()
    {
        string axisName = rotationAxis.ToString().ToLower();
        iTween.RotateBy(gameObject, iTween.Hash(axisName, intensity, "time", 1.5f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
    }
}
