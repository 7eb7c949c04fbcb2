using UnityEngine;
using System.Collections;

public class DestroyObject : MonoBehaviour {  
    // Destroy an Object after specfied seconds
    public void DestroyAfter(float _time)
    {
        StartCoroutine(DelayedDestroy(_time));
    }

    // Coroutine for short timing before destroying object.
    IEnumerator DelayedDestroy(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        DestroyImmediate(this.gameObject);
    }
}
