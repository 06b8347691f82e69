/*
 * Powerable that eases its material colour toward poweredCol or unpoweredCol; Power and Unpower
 * only change the target, and Update closes 10% of the remaining gap each frame.
 */
using UnityEngine;

public class PowerColorChange : Powerable {
	public Color poweredCol;
	public Color unpoweredCol;
	private Material _mat;
	private Color _targetCol;

	void Start() {
		_mat = GetComponent<MeshRenderer>().material;
		if (powered) {
			_targetCol = poweredCol;
		} else {
			_targetCol = unpoweredCol;
		}
	}

	void Update() {
		_mat.color = Color.Lerp(_mat.color, _targetCol, 0.1f);
	}

	public override void Power() {
		powered = true;

		_targetCol = poweredCol;
	}

	public override void Unpower() {
		powered = false;
		_targetCol = unpoweredCol;
	}
}
