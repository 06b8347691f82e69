/*
 * Opens and closes the in-game menu on any scene except build index 0. It is toggled by the M key,
 * the GVR app button, the Oculus Back button or a look-down signal. Opening places the canvas
 * ahead of the player at the distance measured in Start and freezes movement. Closing frees
 * movement except in build indices 0 and 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class TiltForMenu : MonoBehaviour {
	public Canvas menuCanvas;
	public Transform playerRigidBody;
	public float menuDist;

	public bool alreadyTilted = false;
	public bool lookDownMenuTriggered;
	public bool showMenu;

	void Start() {
		menuDist = Vector3.Distance(playerRigidBody.transform.position, menuCanvas.transform.position);
	}

	void Update() {
		if (!MenuActions.menuCanvas.enabled) {
			// Keeps showMenu in step when other code closes the menu canvas.
			showMenu = false;
		}

		if (SceneManager.GetActiveScene().buildIndex != 0) {
			if (MenuTriggered()) {
				if (showMenu) {
					CloseMenu();
				} else {
					OpenMenu();
				}
			}
		}

		// The look-down flag lasts for a single check, so each TriggerMenuLookDown call toggles
		// the menu once.
		lookDownMenuTriggered = false;
	}

	/// <summary>
	/// Returns true if the menu has been triggered through key press, button press, or looking down
	/// </summary>
	/// <returns><c>true</c>, if menu triggered was triggered, <c>false</c> otherwise.</returns>
	private bool MenuTriggered() {
		if (GvrController.AppButtonDown) {
			print("gvrappbuttondown");
		}
		return Input.GetKeyDown(KeyCode.M) || lookDownMenuTriggered || GvrController.AppButtonDown || OVRInput.GetDown(OVRInput.Button.Back, OVRInput.Controller.All);
	}

	public void TriggerMenuLookDown() {
		lookDownMenuTriggered = true;
	}

	private void OpenMenu() {
		showMenu = true;

		Vector3 pos = playerRigidBody.position + playerRigidBody.forward * menuDist;
		menuCanvas.transform.rotation = playerRigidBody.rotation;
		menuCanvas.transform.position = pos;

		menuCanvas.enabled = true;
		Player.instance.DisableMovement();
	}

	private void CloseMenu() {
		if (SceneManager.GetActiveScene().buildIndex != 0) {

			if (SceneManager.GetActiveScene().buildIndex != 5) {
				Player.instance.EnableMovement();
			}
		}
		showMenu = false;
		menuCanvas.enabled = false;
	}
}
