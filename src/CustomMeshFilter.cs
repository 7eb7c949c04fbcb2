using UnityEngine;

public class CustomMeshFilter : MonoBehaviour
{
    public MeshFilter meshFilter;   //Mesh Filter
    public Vector3[] verts = new Vector3[4];     //Vertices
    public Vector2[] uvs = new Vector2[4];       //UV
    public int[] tris = new int[6];              //Triangles

    void Start()
    {
        //Create new mesh
        Mesh mesh = new Mesh();

        //Add Vertices, UV's , Triangles
        mesh.vertices = verts;
        mesh.triangles = tris;
        mesh.uv = uvs;

        //Assign mesh
        meshFilter.sharedMesh = mesh;

        //Recalculations
        meshFilter.sharedMesh.RecalculateBounds();
        meshFilter.sharedMesh.RecalculateNormals();
        meshFilter.sharedMesh.RecalculateTangents();
    }

    void Update()
    {

    }
}
