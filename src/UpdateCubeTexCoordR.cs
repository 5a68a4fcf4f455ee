/*
 * Maps this mesh or its material to the right half of a stereo texture. This is the counterpart of
 * UpdateCubeTexCoordL: a flat mesh gets rewritten u coordinates, while a sphere gets a texture
 * offset and scale.
 */
using UnityEngine;

public class UpdateCubeTexCoordR : MonoBehaviour {
  
	private const float ONE_THIRDS = 1.0f / 3.0f;
	private const float TWO_THIRDS = 2.0f / 3.0f;
	private const float ZERO = 0.0f;
	private const float HALF = 0.5f;
	private const float ONE = 1.0f;
	private const float ADJUST = 0.002f;

	public bool isSphere;

	// Use this for initialization
	void Start() {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;

        // Vertices 0 and 3 start at u=0.5, the left edge of the right half.
        uvs[0].x = HALF;
        uvs[3].x = HALF;

		// Vertices 1 and 2 get u=1, so the quad spans u from 0.5 to 1.
		if (!isSphere) {
			uvs [0].x = HALF;
			uvs [3].x = HALF;
			uvs [1].x = ONE;
			uvs [2].x = ONE;
		} else {
			// Offset (0, 0) with scale (1, 0.5) samples v from 0 to 0.5, the lower half.
			GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (ZERO, ZERO));
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(ONE, HALF));
		}

		// mesh.uv returns a copy, so the edited array must be assigned back.
		mesh.uv = uvs;		
	}
}
