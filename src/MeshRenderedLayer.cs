/*
 * Copies orderInLayer to the MeshRenderer's sorting order at Start. ExecuteAlways makes this also
 * run in the editor.
 */
using UnityEngine;

[ExecuteAlways, RequireComponent(typeof(MeshRenderer))]

public class MeshRenderedLayer : MonoBehaviour {
    public int orderInLayer;

    void Start()
    {
        this.GetComponent<MeshRenderer>().sortingOrder = orderInLayer;
    }
}
