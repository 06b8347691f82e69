// Stand-in for the Oculus plugin: the frames run at the rate the host steps them.
using UnityEngine;

public static class OVRPlugin {
	public static float GetAppFramerate() {
		return 1 / Time.deltaTime;
	}
}
