/*
 * A fixed obstacle that moves itself to z 90 at Start.
 */
using UnityEngine;

[SelectionBase]
public class StaticBarier : MonoBehaviour, IPositioner
{
    private void Start()
    {
        SetZPosition();
    }

    public void SetZPosition()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, 90);
    }
}
