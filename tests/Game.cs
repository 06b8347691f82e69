using UnityEngine;
using UnityEngine.XR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from the example's scenes, as the host does, and plays input into it.
/// </summary>
public static class Game {
	public const float Frame = 0.02f;

	/// <summary>
	/// Scene 0 loaded and started on the given headset, with the given saved prefs.
	/// </summary>
	public static void Boot(string device = "cardboard", System.Action prefs = null) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		prefs?.Invoke();
		OVRInput.connected = OVRInput.active = OVRInput.Controller.None;
		OVRInput.back = OVRInput.touchpadClick = OVRInput.touching = false;
		EmulatedControllerProvider.clickButton = EmulatedControllerProvider.appButton = EmulatedControllerProvider.isTouching = false;
		XRSettings.loadedDeviceName = device;
		Input.acceleration = new Vector3(0, -1, 0);
		Scenes.Register();
		Application.LoadLevel(0);
		Run(2);
	}

	/// <summary>
	/// Booted, then a level loaded at once as MenuActions.LoadLevel does, and left one frame
	/// before its scripts start.
	/// </summary>
	public static void Level(int level = 1, int checkpoint = 0) {
		Boot();
		LevelManager.LoadLevel(level, checkpoint);
		MenuActions.menuCanvas.enabled = false;
		Run(1);
	}

	public static void Run(int frames = 1) {
		for (int i = 0; i < frames; i++) {
			Engine.Step(Frame);
		}
	}

	public static void RunSeconds(float seconds) {
		Run((int)System.Math.Round(seconds / Frame));
	}

	public static void Press(string key) {
		Input.SetKey(key, true);
		Run();
		Input.SetKey(key, false);
		Run();
	}

	public static void Look(Vector3 point) {
		Transform head = Scenes.head.transform;
		head.rotation = Quaternion.LookRotation(point - head.position, Vector3.up);
	}

	/// <summary>
	/// Gazes at the target and taps the screen.
	/// </summary>
	public static void Click(Component target) {
		Look(target.transform.position);
		Press("mouse 0");
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f) {
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
	}

	public static void Near(Color expected, Color actual) {
		Assert.True(System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b) < 0.05f,
			"colours differ");
	}
}
