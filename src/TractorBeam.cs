/*
 * Gaze-and-button grab. Pressing the button on the looked-at object pulls it toward heldPosition;
 * within holdDist it is held with physics off. Releasing while pulling lets go. Releasing while
 * holding drops it if the head points down; otherwise the object swings to 1.5 units before the
 * head and is thrown. lookObject and pullObject are static, so every TractorBeam shares them.
 */
using UnityEngine;

public class TractorBeam : MonoBehaviour {
	public static GrabableObject lookObject;
	public static GrabableObject pullObject;

	private bool isHolding;
	private bool isPulling;
	public Transform heldPosition;

	private bool isWindup;

	public Transform cardboardHead;
	public Collider heldBoxCollider;

	public float holdDist = 3f;
	public float throwForce = 300;
	public float dropForce = 200;

	void Start() {
		
	}

	void Update() {
		if (ExtraInput.ButtonDown()) {
			if (lookObject != null) {
				pullObject = lookObject;
				pullObject.state = GrabState.Pulling;
				isPulling = true;
			}
		}

		if (!ExtraInput.Button()) {
			if (pullObject != null) {
				if (isPulling) {
					pullObject.state = GrabState.None;
					pullObject = null;
					isPulling = false;
				} else if (isHolding) {

					pullObject.state = GrabState.None;

					// A dot above 0.1 means the head tilts downward. Windup leaves isHolding true,
					// so this branch repeats each frame until the throw, and looking down
					// mid-windup turns it into a drop.
					if (Vector3.Dot(cardboardHead.transform.forward, Vector3.down) > 0.1) {
						pullObject.Throw(dropForce);
						pullObject = null;
						isHolding = false;
					} else {
						isWindup = true;
					}
				}
			}
		}

		if (isWindup && pullObject != null) {
			Vector3 frontPos = cardboardHead.position + (cardboardHead.forward * 1.5f);
			pullObject.transform.position = Vector3.Lerp(pullObject.transform.position, frontPos, 0.2f);
			pullObject.transform.rotation = Quaternion.Slerp(pullObject.transform.rotation, heldPosition.rotation, 0.2f);

			if (Vector3.Distance(pullObject.transform.position, frontPos) <= 0.2f) {
				pullObject.Throw(throwForce);

				isHolding = false;
				isWindup = false;
				pullObject = null;
			}
		} else if (isHolding && pullObject != null) {
			pullObject.transform.position = Vector3.Lerp(pullObject.transform.position, heldPosition.position, 0.1f);
			pullObject.transform.rotation = Quaternion.Slerp(pullObject.transform.rotation, heldPosition.rotation, 0.1f);

			heldBoxCollider.enabled = true;
		} else {
			heldBoxCollider.enabled = false;
		}
	}

	void FixedUpdate() {
		if (isPulling) {
			pullObject.PullTowardsPoint(heldPosition.position, 20);

			if (Vector3.Distance(pullObject.transform.position, transform.position) < holdDist) {
				HoldObject();
			}
		}
	}

	private void HoldObject() {
		isHolding = true;
		isPulling = false;
		pullObject.state = GrabState.Held;
		pullObject.DeactivatePhysics();
	}

	
	public static void SetLookObject(GrabableObject obj) {
		lookObject = obj;
		// Looking at something while another object is pulled or held leaves its state alone.
		if (pullObject == null) {
			lookObject.state = GrabState.Looking;
		}
	}

	public static void UnSetLookObject(GrabableObject obj) {
		if (lookObject == obj) {
			// Only the current look object is cleared, and one already pulled or held keeps its
			// state.
			if (lookObject.state != GrabState.Pulling && lookObject.state != GrabState.Held) {
				lookObject.state = GrabState.None;
			}

			lookObject = null;
		}
	}
}
