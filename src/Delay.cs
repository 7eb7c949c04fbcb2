/*
 * Hides an object, shows it after spawnDelay, then hides it again after recycleDelay, removing
 * itself after its last step. With no spawnDelay, only the hide timer runs.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public GameObject obj;
    public float recycleDelay;
    public float spawnDelay;

    public void StartOperate()
    {
        obj.SetActive(true);
        if (spawnDelay > 0f)
        {
            obj.SetActive(false);
            Invoke("spawn", spawnDelay);
        }
        else if (recycleDelay > 0f)
        {
            Invoke("recycle", recycleDelay);
        }
    }

    private void spawn()
    {
        // The target may have been destroyed while waiting, and then only this component is
        // removed.
        if (obj == null)
        {
            Destroy(this);
            return;
        }
        obj.SetActive(true);
        if (recycleDelay > 0f)
        {
            Invoke("recycle", recycleDelay);
        }
        else
        {
            Destroy(this);
        }
    }

    private void recycle()
    {
        if (obj == null)
        {
            Destroy(this);
            return;
        }
        obj.SetActive(false);
        Destroy(this);
    }

    /// <summary>
    /// Cancels any pending spawn or recycle call so none fires after this component is gone.
    /// </summary>
    private void OnDestroy()
    {
        CancelInvoke();
    }
}
