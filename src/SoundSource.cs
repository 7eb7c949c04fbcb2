/*
 * Destroys its object once audio stops, but only after canDestroy is set. It sets canDestroy
 * itself once it sees the clip playing, so a delayed clip survives its wait.
 */
using UnityEngine;

public class SoundSource : MonoBehaviour
{
    public AudioSource source;

    public bool canDestroy;

    void Update()
    {
        if(!source.isPlaying)
        {
            if(canDestroy)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            canDestroy = true;
        }
    }
}
