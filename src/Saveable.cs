/*
 * Stores this object's position in World under key once per second rather than every frame.
 */
using UnityEngine;

public class Saveable : MonoBehaviour
{
    public string key;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        if( timer >= 1f )
        {
            timer = 0f;

            World.instance.SavePosition( key, transform.position );
        }
    }
}
