/*
 * Builds a squaresX by squaresZ grid of gridPrefab copies under this object at scene start, laid
 * out on the local X–Z plane, with each copy's scale multiplied by scaleSize.
 */
using UnityEngine;

public class CubeGrid : MonoBehaviour {
	public int squaresX;
	public int squaresZ;
	public float spacing;
	public float scaleSize;

	public GameObject gridPrefab;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < squaresX; i++) {
			for (int j = 0; j < squaresZ; j++) {
				GameObject g = Instantiate(gridPrefab);
				g.transform.parent = transform;

				Vector3 pos = new Vector3();
				// Cell (i, j) sits at (i*spacing, 0, j*spacing); with spacing 1.5, cell (2, 1)
				// lands at (3, 0, 1.5).
				pos.x = i * spacing;
				pos.z = j * spacing;

				g.transform.localPosition = pos;

				Vector3 scale = g.transform.localScale;
				scale *= scaleSize;

				g.transform.localScale = scale;
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	void OnValidate() {

	}
}
