/*
 * Gives a ball a random material at start, and puts it back above the pit once it has spent
 * returnTime seconds farther than returnDistance from the pit.
 */
using UnityEngine;

public class BallPitBall : MonoBehaviour
{
    public Rigidbody rb;
    public MeshRenderer mr;
    public Material[] mats;
    float lastZ;
    public Transform pit;
    public float returnTime = 3f, returnDistance = 2f;
    float returnTimer;

    void Start()
    {
        returnTimer = returnTime;
        mr.sharedMaterial = mats[Random.Range(0, mats.Length)];
    }

    void Update()
    {
        if(Vector3.Distance(rb.position, pit.position) > returnDistance)
        {
            // The countdown runs only while the ball is out and is reset only by a return, so time
            // spent out adds up across several trips.
            returnTimer -= Time.deltaTime;
            if(returnTimer <= 0)
            {
                returnTimer = returnTime;
                transform.position = pit.position + new Vector3(0, 1, .75f);
            }
        }
    }
}
