using UnityEngine;

public class Ground2D : MonoBehaviour
{
    /// <summary>
    /// Whenever an object collides end oxygen toy effect
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        AnimalBehaviour _animal = collision.collider.GetComponent<AnimalBehaviour>();

        if(_animal != null)
        {
            _animal.activeToy.beginPos = _animal.transform.position + new Vector3(.25f, 0, 0);
            _animal.activeToy.beginPos.y = World.instance.GetYFromZ(_animal.activeToy.beginPos.z);
            _animal.activeToy.BeginRemove();
        }
    }
}
