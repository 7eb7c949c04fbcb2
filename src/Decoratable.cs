/*
 * Places the object on the floor by deriving its height from its depth, then registers it in
 * World.decoratables.
 */
using UnityEngine;

public class Decoratable : MonoBehaviour
{
    public SpawnType spawnType;
    public ToyType toyType;
    public int bedType;

    public Touchable touchable;

    void Start()
    {
        Vector3 pos = transform.position;
        pos.y = World.instance.GetYFromZ(pos.z); // get y constrained y position
        transform.position = pos;

        World.instance.decoratables.Add(this);
    }
}
