/*
 * Launch kicks the coin with an upward impulse of 20 plus a sideways push of 2.5 to 5 away from
 * originX. A coin left of originX goes toward negative x. There is no push when worldPos.x equals
 * originX.
 */
using UnityEngine;

public class CoinReward : MonoBehaviour
{
    public int id;
    public Vector3 worldPos;
    public float originX;
    public Rigidbody rb;

    const int UP_FORCE_MULTIPLIER = 20;
    const int SIDE_FORCE_MULTIPLIER = 5;


    public void Launch()
    {
        if (originX == worldPos.x)
        {
            return;
        }

        if (originX > worldPos.x)
        {
            rb.AddForce(Vector3.up * UP_FORCE_MULTIPLIER + new Vector3(Random.Range(-1f, -0.5f), 0, 0) * SIDE_FORCE_MULTIPLIER, ForceMode.Impulse);
            return;
        }

        if (originX < worldPos.x)
        {
            rb.AddForce(Vector3.up * UP_FORCE_MULTIPLIER + new Vector3(Random.Range(0.5f, 1f), 0, 0) * SIDE_FORCE_MULTIPLIER, ForceMode.Impulse);
        }
    }
}
