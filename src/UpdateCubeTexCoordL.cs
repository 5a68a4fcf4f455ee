/*
 * Maps this mesh or its material to the left half of a stereo texture. A flat mesh gets rewritten
 * u coordinates, while a sphere gets a texture offset and scale.
 */
using UnityEngine;

public class UpdateCubeTexCoordL : MonoBehaviour
{

	private const float ONE_THIRDS = 1.0f / 3.0f;
	private const float TWO_THIRDS = 2.0f / 3.0f;
	private const float ZERO = 0.0f;
	private const float HALF = 0.5f;
	private const float ONE = 1.0f;
	private const float ADJUST = 0.002f;

	public bool isSphere;

	// Use this for initialization
	void Start()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;

		// Vertices 0 and 3 get u=0 and vertices 1 and 2 get u=0.5, so the quad spans the left
		// half.
		if (!isSphere) {
			uvs [0].x = ZERO;
			uvs [3].x = ZERO;
			uvs [1].x = HALF;
			uvs [2].x = HALF;
		}
		else {
			
			// Offset (0, 0.5) with scale (1, 0.5) samples v from 0.5 to 1, the upper half.
			GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2 (ZERO, HALF));
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(ONE, HALF));
		}
		// mesh.uv returns a copy, so edits take effect only when written back.
		mesh.uv = uvs;

	}
}
