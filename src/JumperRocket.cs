using UnityEngine;

public class JumperRocket : MonoBehaviour
{
    public float speed = 1;


    // Update is called once per frame
    void Update()
    {
        transform.localPosition += transform.up * (speed * Time.deltaTime);
    }
}
