/*
 * Holds one seesaw seat's data: the seesaw it belongs to, its index and its box collider.
 */
using UnityEngine;

public class SeesawSeat : MonoBehaviour
{
    public ToySeesaw seesaw;
    public int index;
    public BoxCollider2D myCollider;


    public void SnapAnimal(AnimalBehaviour animal)
    {
        
    }

    void Update()
    {

    }

    public void OnTouch(DorvaraTouch touch)
    {

    }

}
