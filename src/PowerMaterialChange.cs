/*
 * Powerable that swaps the MeshRenderer's material at once when powered or unpowered, fetching the
 * renderer on every call.
 */
using UnityEngine;

public class PowerMaterialChange : Powerable {
	public Material powerMat;
	public Material unpoweredMat;

	public override void Power() {
		powered = true;
		GetComponent<MeshRenderer>().material = powerMat;
	}

	public override void Unpower() {
		powered = false;
		GetComponent<MeshRenderer>().material = unpoweredMat;
	}
}
