using UnityEngine;

public class CollisionBase : MonoBehaviour
{
    // Set this tru if you need to select only one collider from list
    public bool checkOnlySelected;

    // Predefine colliders AND set detection types
    public Collider2D[] colliders;
    public DetectionType detectionType;

    // Set active at runtime
    public Collider2D activeCollider { get; protected set; }

    void TrySetActiveCollider(Collider2D _collider)
    {
        if (checkOnlySelected)
        {
            foreach(Collider2D col in colliders)
            {
                if(col == _collider)
                {
                    SetCollider(_collider);
                    break;
                }
            }
        }
        else
        {
            // if not checking only one preselected collider we assign what we got.
            activeCollider = _collider;
        }
    }

    public void SetCollider(Collider2D _coll)
    {
        activeCollider = _coll;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(detectionType == DetectionType.Entry)
        {
            // Setting a collider from enter detection
            TrySetActiveCollider(collision);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (detectionType == DetectionType.Exit)
        {
            // Setting a collider from exit detection
            TrySetActiveCollider(collision);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (detectionType == DetectionType.Stay)
        {
            // Setting a collider from stay detection
            TrySetActiveCollider(collision.collider);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
