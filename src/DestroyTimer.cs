/*
 * Does nothing until DestroyIn is called, then destroys its GameObject once that many seconds have
 * accumulated.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    float time;

    float timer;

    bool begin;

    public void DestroyIn(float _seconds)
    {
        // Elapsed time is not reset, so a later call counts from the time already accumulated.
        time = _seconds;
        begin = true;
    }

    void Update()
    {
        if (begin)
        {
            timer += Time.deltaTime;
            if(timer >= time)
            {
                Destroy(gameObject);
            }
        }
    }
}
