/*
 * Shrinks the object as its z grows: scale is scaleMultiplier times 1 - z/20, so z = 5 gives 0.75.
 * Each object with incrementOffset set gets a slightly larger z from the shared counter.
 */
using UnityEngine;

public class ScaleByZ : MonoBehaviour
{
    public static int offs;
    public bool incrementOffset;
    public float scaleMultiplier = 1;
    void Awake()
    {
        Scale();
    }

    void Start()
    {
        if (incrementOffset)
        {
            transform.localPosition += Vector3.forward * 0.0001f * offs;
            offs++;
        }
    }

    private float ScaleAtZ(float z)
    {
        var far = 5;
        return 1 - (z / far / 4);
    }


    void Update()
    {
        Scale();
    }

    private void Scale()
    {
        transform.localScale = Vector3.one * scaleMultiplier * ScaleAtZ(transform.position.z);
    }
}
