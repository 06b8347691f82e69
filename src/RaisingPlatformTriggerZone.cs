/*
 * While a collider tagged "raisingplatform" is inside this zone, the linked platform's raise
 * height becomes triggerHeight, unless the platform was already fully raised on entry; leaving
 * restores nonTriggerHeight.
 */
using UnityEngine;

public class RaisingPlatformTriggerZone : MonoBehaviour {
	public float nonTriggerHeight;
	public float triggerHeight;
	public RaisingPlatform platform;

	void Start() {
		
	}

	void Update() {
		
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "raisingplatform") {
			if (!platform.IsPlatformRaised()) {
				platform.SetNewHeight(triggerHeight);
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.tag == "raisingplatform") {
			platform.SetNewHeight(nonTriggerHeight);
		}
	}
}
