/*
 * Builds an endless hill surface from a ring of chunkCount chunks. Each chunk is a mesh filled
 * down to y = 0 with an edge collider along its top. When the player nears pos, the end of the
 * surface, FixedUpdate overwrites the oldest chunk with a new one. RepositionChunks then shifts
 * the terrain, player and pos left by vertSize * resolution and adds that amount to score.
 */
using UnityEngine;
using UnityEngine.UI;

public class MountainGenerator : MonoBehaviour {
	public static MountainGenerator instance;

	private float angle = -45f;
	public float vertSize = 0.2f;
	public float turnSpeed = 1.0f;
	public int resolution = 1024;

	public Material matMountain;

	public int chunkCount = 4;

	public Transform tPlayer;
	public PlayerController player;

	private Mesh[] meshes;
	private Vector2[][] points;

	public Vector2 pos;

	public int score;

	public Vector2 angleLimit;

	private int turnLength;
	public int turnMinLength;
	public int turnMaxLength;

	private GameObject[] chunks;

	private int chunkIndex;

	public Text textScore;

	void Awake() {
		instance = this;
	}

	void Update() {
		textScore.text = (Mathf.FloorToInt(player.bodyTransform.position.x) + score).ToString();
	}

	void FixedUpdate() {
		// With vertSize 0.2 and resolution 1024 the offset is 204.8, so a chunk is added once the
		// player is within 614.4 units of pos.x.
		if (tPlayer.position.x + vertSize * resolution * 3 > pos.x) {
			GenerateChunk();
			RepositionChunks();
		}
	}

	void RepositionChunks() {
		float offset = vertSize * resolution;
		for (int i = 0; i < chunkCount; ++i) {
			Vector3[] vertices = meshes[i].vertices;
			for (int j = 0, l = vertices.Length; j < l; ++j) {
				vertices[j].x -= offset;
			}
			meshes[i].vertices = vertices;
			meshes[i].RecalculateBounds();

			for (int j = 0; j < resolution; ++j) {
				points[i][j].x -= offset;
			}

			chunks[i].GetComponent<EdgeCollider2D>().points = points[i];
		}
		tPlayer.position += Vector3.left * offset;
		player.bodyTransform.position += Vector3.left * offset;
		player.previousPosition.x -= offset;
		pos.x -= offset;
		score += Mathf.FloorToInt(offset);
	}

	void Start() {
		chunks = new GameObject[chunkCount];
		meshes = new Mesh[chunkCount];
		points = new Vector2[chunkCount][];
		for (int i = 0; i < chunkCount; ++i) {
			points[i] = new Vector2[resolution];
			GenerateChunk();
		}
	}

	void GenerateChunk() {
		float turnStep = Random.Range(0, 2) == 0 ? -turnSpeed : turnSpeed;

		Vector3[] vertices = new Vector3[resolution * 2];
		int[] triangles = new int[resolution * 6];
		int verticesIndex = 0;
		int trianglesIndex = 0;

		for (int i = 0; i < resolution; ++i) {
			if (i > 0) {
				--turnLength;
				// turnLength carries over between chunks. The heading reverses when its run ends
				// or when the angle passes the limit on the side it is turning toward.
				if (turnLength <= 0 || (turnStep < 0f && angle < angleLimit.x) || (turnStep > 0f && angle > angleLimit.y)) {
					turnLength = Random.Range(turnMinLength, turnMaxLength);
					turnStep = -turnStep;
				}
				angle += turnStep;
				// Each step moves vertSize along up rotated by angle, so at -45 degrees a step is
				// about 0.14 right and 0.14 up.
				pos += (Vector2)(Quaternion.Euler(0f, 0f, angle) * Vector3.up) * vertSize;
			}
			// Point 0 is not advanced, so each new chunk starts at the previous chunk's last point
			// and the surface stays joined.
			points[chunkIndex][i] = pos;

			// Point i owns vertices 2i (on the surface) and 2i+1 (at ground level). These six
			// indices make the quad between points i and i+1, so the last point adds none.
			if (i < resolution - 1) {
			  triangles[trianglesIndex++] = verticesIndex + 0;
			  triangles[trianglesIndex++] = verticesIndex + 2;
			  triangles[trianglesIndex++] = verticesIndex + 1;
			  triangles[trianglesIndex++] = verticesIndex + 1;
			  triangles[trianglesIndex++] = verticesIndex + 2;
			  triangles[trianglesIndex++] = verticesIndex + 3;
			}
			vertices[verticesIndex++] = pos;
			vertices[verticesIndex++] = new Vector3(pos.x, 0f, 0f);
		}
		if (chunks[chunkIndex] == null) {
			meshes[chunkIndex] = new Mesh();

			GameObject chunk = new GameObject("Chunk");
			EdgeCollider2D col = chunk.AddComponent<EdgeCollider2D>();
			col.points = points[chunkIndex];

			MeshRenderer ren = chunk.AddComponent<MeshRenderer>();
			ren.sharedMaterial = matMountain;

			MeshFilter fil = chunk.AddComponent<MeshFilter>();
			fil.mesh = meshes[chunkIndex];

			chunks[chunkIndex] = chunk;
		} else {
			chunks[chunkIndex].GetComponent<EdgeCollider2D>().points = points[chunkIndex];
		}
		meshes[chunkIndex].vertices = vertices;
		meshes[chunkIndex].triangles = triangles;
		meshes[chunkIndex].RecalculateBounds();
		chunkIndex++;
		chunkIndex %= chunkCount;
	}
}
