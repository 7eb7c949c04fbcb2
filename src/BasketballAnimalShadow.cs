/*
 * Keeps the shadow under the followed body in x and z at its own height, scaled by (14 + d) / 15,
 * where d is the body's y minus (shadow y + 0.6); d = 1 keeps the initial size and d = 2.5 gives
 * 1.1 times it.
 */
using UnityEngine;

public class BasketballAnimalShadow : MonoBehaviour
{
    public Transform transformToFollow;

    Vector3 initialScale;

    void Start()
    {
        initialScale = transform.localScale;
    }

    void Update()
    {
        var distToMyTransform = transformToFollow.localPosition.y - (transform.localPosition.y + 0.6f);
        var scale = 1f - distToMyTransform;
        
        transform.localPosition = new Vector3(transformToFollow.localPosition.x, transform.localPosition.y, transformToFollow.localPosition.z);
        transform.localScale = initialScale - (initialScale * (scale / 15f));
    }
}
