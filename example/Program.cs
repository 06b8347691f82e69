using System;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// The host's part: registers the scenes, loads scene 0 and plays a short session on a Cardboard
/// headset, printing after each step one line that reads the state back.
/// </summary>
public static class Program {
	const float Frame = 0.02f;

	public static void Main() {
		XRSettings.loadedDeviceName = "cardboard";
		XRDevice.model = "Cardboard (host)";
		// the phone at rest in the headset
		Input.acceleration = new Vector3(0, -1, 0);
		Scenes.Register();
		Application.LoadLevel(0);
		Run(3);
		Report("1. scene 0 started");

		Click(Scenes.continueButton.transform);
		Report("2. Continue clicked");

		Run(80);
		Report("3. after the white fade");

		int level = Application.loadedLevel;
		Scenes.head.transform.localRotation = Quaternion.identity;
		for (int i = 0; i < 400 && Application.loadedLevel == level; i++) {
			// a head bob of two steps a second
			Input.acceleration = new Vector3(0, -1 + 0.4f * (float)Math.Sin(i * Frame * 4 * Math.PI), 0);
			Run(1);
		}
		Input.acceleration = new Vector3(0, -1, 0);
		Run(5);
		Report("4. walked in place toward the endzone");

		Press(KeyCode.M);
		Report("5. M pressed");
		Press(KeyCode.M);
		Report("5. M pressed again");

		Press(KeyCode.M);
		Click(Scenes.exitButton.transform);
		Report("6. Exit clicked, quit=" + Engine.quit);
	}

	static void Run(int frames) {
		for (int i = 0; i < frames && !Engine.quit; i++) {
			Engine.Step(Frame);
		}
	}

	static void Press(KeyCode key) {
		Input.SetKey(key, true);
		Run(1);
		Input.SetKey(key, false);
		Run(1);
	}

	/// <summary>
	/// Turns the head to the target and presses the joystick button.
	/// </summary>
	static void Click(Transform target) {
		Scenes.head.transform.LookAt(target);
		Input.SetKey(ExtraInput.joystickButton, true);
		Run(1);
		Input.SetKey(ExtraInput.joystickButton, false);
		Run(1);
	}

	static void Report(string step) {
		Console.WriteLine("[host] " + step + ": scene " + Application.loadedLevel
			+ ", player " + Scenes.body.transform.position
			+ ", movement " + (Scenes.bodyRigidbody.isKinematic ? "off" : "on")
			+ ", menu " + (MenuActions.menuCanvas.enabled ? "shown" : "hidden")
			+ ", progress " + PlayerPrefs.GetInt("progress", -1));
	}
}
