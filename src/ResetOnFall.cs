/*
 * Returns this object to the position and rotation it had at Start once it drops to yLimit or
 * below, zeroing any Rigidbody velocity so it does not keep falling.
 */
using UnityEngine;

public class ResetOnFall : MonoBehaviour {
	public float yLimit = -10;

	private Vector3 _initialPos;
	private Quaternion _initialQuat;

	void Start() {
		_initialPos = transform.position;
		_initialQuat = transform.rotation;
	}

	void Update() {
		if (transform.position.y <= yLimit) {
			transform.position = _initialPos;
			transform.rotation = _initialQuat;

			Rigidbody rb = GetComponent<Rigidbody>();
			if (rb != null) {
				rb.angularVelocity = Vector3.zero;
				rb.velocity = Vector3.zero;
			}
		}
	}
}
