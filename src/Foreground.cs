/*
 * Lays out a box-shaped stage in front of an orthographic main camera. It scales and places a
 * floor, a back wall and side pieces from sceneLength, sceneDepth and backWallHeight, then sizes
 * four box colliders around the play area. Start calls resize, which finds where the camera's
 * lower edge falls in z and derives every placement from that. resize also writes the scaled
 * dimensions to World's static fields and passes the side wall's x shift to resizeColliders.
 * Because of ExecuteInEditMode, the layout is also applied in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Foreground : MonoBehaviour
{
    public float sceneLength = 3.0f;
    [Range(0.5f, 1.5f)]
    public float sceneDepth = 0.5f;
    public float backWallHeight = 0.5f;

    public Vector2 backWallTiling = Vector2.one;
    public Vector2 floorTiling = Vector2.one;
    public Vector2 sideWallTiling = Vector2.one;
    [Range(0.5f, 89.5f)]
    public float sideWallAngle = 10.0f;

    public GameObject backWall;
    public GameObject rightBackWall;
    public GameObject leftBackWall;

    public GameObject floor;
    public GameObject leftFloorSide;
    public GameObject rightFloorSide;

    public GameObject bottomCollider;
    public GameObject backCollider;
    public GameObject leftCollider;
    public GameObject rightCollider;

    // Use this for initialization
    void Start()
    {
        resize();
    }

    void resize()
    {
        // Moving from the camera down its up axis by orthographicSize reaches the middle of the
        // view's lower edge; only its z is used.
        Vector3 frontMost = Camera.main.transform.position + -Camera.main.transform.up.normalized * Camera.main.orthographicSize;
        float frontZOffset = frontMost.z;
        // sceneUnit grows as the lower edge moves toward negative z. For example, sceneDepth 0.5
        // and frontZOffset -5 give 0.5 + 0.5 = 1.
        float sceneUnit = sceneDepth + (-frontZOffset / 10.0f);

        // Both tilings are recomputed from sceneLength, so inspector values are replaced on each
        // resize; sceneLength 3 gives (6, 1).
        floorTiling = new Vector2(sceneLength * 2, 1);
        backWallTiling = floorTiling;

        if (floor != null)
        {
            floor.transform.localScale = new Vector3(sceneLength * 1.5f, 1, -sceneUnit);
            // 5*sceneUnit + frontZOffset is the midpoint of frontZOffset and 10*sceneDepth: 5*1 -
            // 5 = 0, halfway between -5 and 5.
            floor.transform.localPosition = new Vector3(0, 0, 5 * sceneUnit + frontZOffset);
            // sharedMaterial changes the material asset itself, so every renderer using it gets
            // this tiling.
            floor.GetComponent<Renderer>().sharedMaterial.mainTextureScale = floorTiling;
        }

        if (leftFloorSide != null)
        {
            leftFloorSide.transform.localScale = new Vector3(sceneLength, 1, -sceneUnit);
            leftFloorSide.transform.localPosition = new Vector3(sceneLength * 10, 0, 5 * sceneUnit + frontZOffset);
        }

        if (rightFloorSide != null)
        {
            rightFloorSide.transform.localScale = new Vector3(sceneLength, 1, -sceneUnit);
            rightFloorSide.transform.localPosition = new Vector3(sceneLength * -10, 0, 5 * sceneUnit + frontZOffset);
        }

        if (backWall != null)
        {
            backWall.transform.localScale = new Vector3(sceneLength * 1.5f, 1, backWallHeight);
            backWall.transform.localPosition = new Vector3(0, 5 * backWallHeight, 10 * sceneDepth);
            backWall.GetComponent<Renderer>().sharedMaterial.mainTextureScale = backWallTiling;
        }

        if (leftBackWall != null)
        {
            leftBackWall.transform.localScale = new Vector3(sceneLength, 1, backWallHeight);
            leftBackWall.transform.localPosition = new Vector3(sceneLength * -10, 5 * backWallHeight, 10 * sceneDepth);
            leftBackWall.GetComponent<Renderer>().sharedMaterial.mainTextureScale = backWallTiling;
        }

        if (rightBackWall != null)
        {
            rightBackWall.transform.localScale = new Vector3(sceneLength, 1, backWallHeight);
            rightBackWall.transform.localPosition = new Vector3(sceneLength * 10, 5 * backWallHeight, 10 * sceneDepth);
            rightBackWall.GetComponent<Renderer>().sharedMaterial.mainTextureScale = backWallTiling;
        }

        ////side walls
        float sideWallMag = Mathf.Tan(-sideWallAngle * Mathf.Deg2Rad) * sceneDepth * 10.0f;

        // World gets scaled values: sceneLength becomes half the scaled length, and the tangent
        // uses the negated angle while the radians value does not.
        World.sceneDepth = sceneDepth * 10.0f;
        World.sceneLength = sceneLength * 10.0f / 2.0f;
        World.sideWallAngleTan = Mathf.Tan(Mathf.Deg2Rad * -sideWallAngle);
        World.sideWallAngleRads = Mathf.Deg2Rad * sideWallAngle;
        resizeColliders(sideWallMag);
    }

    /// <summary>
    /// worldUnit 20 is the thickness of each collider. Subtracting the negative sideWallOffsetX
    /// twice widens the interior by its magnitude on both sides.
    /// </summary>
    void resizeColliders(float sideWallOffsetX)
    {
        float worldUnit = 20;
        if (bottomCollider != null)
        {
            var bottomBox = bottomCollider.GetComponent<BoxCollider>();
            // Width is the interior plus one thickness past each side: sceneLength 3 and offset
            // -0.88 give 30 + 1.76 + 40 = 71.76. Centered at y -10, its top face lies at y 0.
            bottomBox.size = new Vector3(sceneLength * 10.0f - sideWallOffsetX * 2 + worldUnit * 2, worldUnit, worldUnit);
            bottomBox.center = new Vector3(0, -worldUnit / 2, 0);
        }

        if (backCollider != null)
        {
            var backBox = backCollider.GetComponent<BoxCollider>();
            backBox.size = new Vector3(sceneLength * 10.0f - sideWallOffsetX * 2 + worldUnit * 2, worldUnit * 3, worldUnit);
            // Centered half a thickness past 10*sceneDepth, so its front face lines up with the
            // back wall's z.
            backBox.center = new Vector3(0, worldUnit / 2, sceneDepth * 10.0f + worldUnit / 2);
        }

        if (leftCollider != null)
        {
            var leftBox = leftCollider.GetComponent<BoxCollider>();
            leftBox.size = new Vector3(worldUnit, worldUnit * 3, worldUnit * 3);
            // Center sits half a thickness outside the interior, e.g. -(15 + 0.88) - 10 = -25.88,
            // so the inner face is at -15.88, half the bottom collider's interior width.
            leftBox.center = new Vector3(-(sceneLength * 5.0f - sideWallOffsetX) - worldUnit / 2, 0, 0);
        }

        if (rightCollider != null)
        {
            var rightBox = rightCollider.GetComponent<BoxCollider>();
            rightBox.size = new Vector3(worldUnit, worldUnit * 3, worldUnit * 3);
            rightBox.center = new Vector3(sceneLength * 5.0f - sideWallOffsetX + worldUnit / 2, 0, 0);
        }
    }

    /// <summary>
    /// Builds stackHeight quad rows between a front and a back bottom point, so the top edge slopes
    /// from frontHeight to backHeight. stackHeight must be at least 1 to produce triangles.
    /// </summary>
    void genSideWallMesh(GameObject wall, float frontHeight, float backHeight, Vector2 backPos, Vector2 frontPos, int stackHeight, bool flip = false)
    {
        MeshFilter wallMeshFilter = wall.GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        wallMeshFilter.mesh = mesh;

        // Even indices are front vertices and odd indices are back vertices; 0 and 1 are the
        // bottom pair at y 0.
        Vector3[] vertices = new Vector3[2 + stackHeight * 2];
        vertices[0] = new Vector3(frontPos.x, 0, frontPos.y);
        vertices[1] = new Vector3(backPos.x, 0, backPos.y);

        float stackUnit = 1.0f / stackHeight;

        for (int i = 0; i < stackHeight; i++)
        {
            // Row i reaches (i+1)/stackHeight of the height, e.g. stackHeight 2 and frontHeight 4
            // give 2, then 4.
            vertices[2 + i * 2] = new Vector3(frontPos.x, frontHeight * stackUnit * (i + 1), frontPos.y);
            vertices[3 + i * 2] = new Vector3(backPos.x, backHeight * stackUnit * (i + 1), backPos.y);
        }

        // Vertices are set before triangles so every triangle index is within the vertex count
        // when triangles are assigned.
        mesh.vertices = vertices;

        int[] tris = new int[stackHeight * 6];
        int vertId = 0;
        for (int i = 0; i < stackHeight; i++)
        {
            int offset = i * 6;
            // Each row forms two triangles from the pair below (vertId, vertId+1) and the pair
            // above (vertId+2, vertId+3).
            tris[offset + 0] = vertId + 1;
            tris[offset + 1] = vertId + 0;
            tris[offset + 2] = vertId + 2;

            tris[offset + 3] = vertId + 1;
            tris[offset + 4] = vertId + 2;
            tris[offset + 5] = vertId + 3;

            vertId += 2;
        }

        mesh.triangles = tris;

        Vector2[] uvs = new Vector2[2 + stackHeight * 2];
        uvs[0] = Vector2.zero;
        uvs[1] = new Vector2(1, 0);

        for (int i = 0; i < stackHeight; i++)
        {
            uvs[2 + i * 2] = new Vector2(0, stackUnit * (i + 1));
            uvs[3 + i * 2] = new Vector2(1, stackUnit * (i + 1));
        }

        if (flip)
        {
            // Swapping u within each front/back pair mirrors the texture horizontally.
            for (int i = 0; i < 2 + stackHeight * 2; i += 2)
            {
                Vector2 temp = uvs[i];
                uvs[i] = uvs[i + 1];
                uvs[i + 1] = temp;
            }
        }

        mesh.uv = uvs;

        mesh.RecalculateBounds();
    }
}
