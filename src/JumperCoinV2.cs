/*
 * Keeps the coin in the controller's reposition list only while enabled.
 */
using UnityEngine;

public class JumperCoinV2 : MonoBehaviour
{
    bool taken;

    void OnEnable()
    {
        JumperControllerV2.instance.transformsToReposition.Add(transform);
    }

    void OnDisable()
    {
        JumperControllerV2.instance.transformsToReposition.Remove(transform);
    }

    void Update()
    {
        // X scale swings from -1 to 1, cycling about every 1.57 seconds.
        transform.localScale = new Vector3(Mathf.Sin(Time.time * 4), 1, 1);
    }
}
