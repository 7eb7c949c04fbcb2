/*
 * Scatters random grass prefabs over a rectangle split into a grid, placing the same number in
 * each cell so the cover stays even.
 */
using UnityEngine;

public class GrassSpawner : MonoBehaviour
{
    public int grassCountPerChunk = 4;

    public int verticalSliceCount = 3;
    public int horizontalSliceCount = 19;

    public Vector2 startPos;
    public Vector2 endPos;

    public GameObject[] grassPrefabs;

    private float width, height;


    void Start()
    {
        //Get size
        width = endPos.x - startPos.x;
        height = endPos.y - startPos.y;

        SpawnGrass(grassCountPerChunk);
    }

    /// <summary>
    /// With the defaults there are 3 by 19 cells and 4 per cell, so 228 objects under this
    /// transform.
    /// </summary>
    void SpawnGrass(int _count)
    {
        //Spawn grass chunks
        //Vertical
        for (int i = 0; i < verticalSliceCount; i++)
        {
            //Horizontal
            for (int j = 0; j < horizontalSliceCount; j++)
            {
                for (int k = 0; k < _count; k++)
                {
                    // Each cell is width/19 wide: for a width of 38, cell j spans x from 2j to
                    // 2j+2 beyond startPos.
                    float x = Random.Range(startPos.x + (width / horizontalSliceCount) * j, startPos.x + (width / horizontalSliceCount) * (j + 1));
                    float y = Random.Range(startPos.y + (height / verticalSliceCount) * i, startPos.y + (height / verticalSliceCount) * (i + 1));

                    Vector3 _spawnPos = new Vector3(x, y, this.transform.position.z);

                    Instantiate(grassPrefabs[Random.Range(0, grassPrefabs.Length)], _spawnPos, Quaternion.identity, this.transform);
                }
            }
        }
    }
}
