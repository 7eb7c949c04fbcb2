/*
 * Sets the particle system to call back when it stops, and that callback re-enables flushing on
 * the toilet.
 */
using UnityEngine;

public class FlushParticleCallback : MonoBehaviour
{
    public ToyToilet toilet;
    public ParticleSystem particles;

    private void Start()
    {
        var main = particles.main;
        main.stopAction = ParticleSystemStopAction.Callback;
    }

    private void OnParticleSystemStopped()
    {
        toilet.EnableFlushing();
    }
}
