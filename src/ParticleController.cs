/*
 * Plays a list of particle systems either all at once or one after another. For the staggered case
 * it starts one coroutine per system, and each waits its accumulated delay before calling Play.
 * ExecuteInEditMode makes the component also run in the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class ParticleController : MonoBehaviour {
    public float delayBetweenActivation = 0.3f;

    public List<ParticleSystem> particles;

    public void PlayParticlesAtOnce()
    {
        for(int i = 0; i < particles.Count; i++)
        {
            particles[i].Play();
        }
    }

    public void PlayParticlesWithDelay()
    {
        // Delays accumulate, so with 0.3 s and three systems they play at 0, 0.3 and 0.6 seconds.
        float delay = 0;

        for(int i = 0; i  < particles.Count; i++)
        {
            // Start coroutine for delayed playing with delegated particle system variable
            StartCoroutine(PlayParticlesDelayed(delay, particles[i]));
            // Update delay
            delay += delayBetweenActivation;
        }
    }

    IEnumerator PlayParticlesDelayed(float _delay, ParticleSystem _ps)
    {
        yield return new WaitForSeconds(_delay);
        _ps.Play();
    }


}
