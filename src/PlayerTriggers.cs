/*
 * Entering a trigger tagged "endzone" records progress for the next build index and loads that
 * scene through LevelManager with a white fade.
 */
using UnityEngine;

public class PlayerTriggers : MonoBehaviour {
	public float stayTime = 2f;
	public MeshRenderer effectPlane;
	private bool inEndzone;
	private float stayTimer;

	void Start() {
	}

	void Update() {
	}

	void OnTriggerEnter(Collider c) {
		if (c.tag == "endzone") {
			LevelManager.SetProgress(Application.loadedLevel + 1, 0);
			LevelManager.LoadLevelFadeWhite(Application.loadedLevel + 1, 0);
		}
	}

	void OnTriggerLeave(Collider c) {
		if (c.tag == "endzone") {
			inEndzone = false;
		}
	}
}
