/*
 * Logs each Oculus Back button press and each left mouse click, keeping a separate running count
 * for each.
 */
using UnityEngine;

public class TestOVRInput : MonoBehaviour {
    int count;
    int mCount;

    void Start() {
		
	}

	void Update() {
        if (OVRInput.GetDown(OVRInput.RawButton.Back)) {
            Debug.Log("back pressed " + count);
            count++;
        }

        if (Input.GetMouseButtonDown(0)) {
            print("mouse down " + mCount);
            mCount++;
        }
	}
}
