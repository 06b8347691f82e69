/*
 * Pressing S saves a numbered PNG screenshot to a fixed absolute folder; numbering restarts at
 * zero on each run.
 */
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {
    int ssnum;

	void Start() {
		
	}

	void Update() {
        if (Input.GetKeyDown(KeyCode.S)) {
            ScreenCapture.CaptureScreenshot("C:\\Users\\devuser\\Documents\\Github\\VRPuzzle\\Non-unity\\oculus_store\\screenshots\\sc" + ssnum + ".png");
            ssnum++;
        }
	}
}
