/*
 * On trigger contact, spawns the obstacle's particle prefab there, then reports failure.
 */
using UnityEngine;

public class JumperAnimal : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        Instantiate(collision.gameObject.GetComponent<JumperObstacle>().particlePrefab, collision.transform.position, Quaternion.identity);
        JumperControllerV2.instance.Failed(true);
    }
}
