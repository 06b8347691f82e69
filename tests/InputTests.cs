/*
 * Checks walking and the one action button against the stub input statics. It covers head-bob
 * steps read from Input.acceleration, joystick and Daydream touchpad movement, and the headset
 * picked from the XR device name with its single active pointer. It also covers how mouse,
 * joystick key, controller click, GearVR touchpad and the magnet compass feed ExtraInput's Button,
 * ButtonDown and ButtonUp. Each test boots afresh through Game, sets inputs, runs frames and
 * checks; several asserts depend on what an earlier frame left behind, so the order of Run calls
 * matters.
 */
using UnityEngine;
using Xunit;

public class InputTests {
	/// <summary>
	/// Feeds a 2 Hz bob to the step detector for the given number of frames, then leaves the phone
	/// at rest with gravity straight down.
	/// </summary>
	static void Bob(int frames) {
		for (int i = 0; i < frames; i++) {
			// Frame i gives y = -1 + 0.4 sin(0.08 pi i), so the period is 25 frames, 0.5 s; y
			// reaches -0.6 near frame 6 and -1.4 near frame 19.
			Input.acceleration = new Vector3(0, -1 + 0.4f * (float)System.Math.Sin(i * Game.Frame * 4 * System.Math.PI), 0);
			Game.Run();
		}
		Input.acceleration = new Vector3(0, -1, 0);
	}

	[Fact]
	public void HeadBobStepsWalkAlongTheHeadingWithSoundAndVignette() {
		Game.Level(1, 1);
		Game.Run();
		// The heading is along +x, tilted a little down; the later asserts show walking follows
		// only the horizontal part, keeping y at 1 and z at 0.
		Game.Look(Scenes.head.transform.position + new Vector3(1, -0.2f, 0));
		Bob(10);
		Assert.True(Scenes.vignette.gameObject.activeSelf);
		Bob(40);
		Vector3 pos = Scenes.body.transform.position;
		// Checkpoint 1 starts the body at (20, 1, 0), as the joystick test shows, so x above 21
		// means more than a unit walked in 40 bob frames.
		Assert.True(pos.x > 21, "moved " + pos);
		Assert.Equal(0, pos.z, 2);
		Assert.Equal(1, pos.y, 2);
		Assert.True(Scenes.stepSound.plays > 0);
		Game.Run(40);
		Assert.False(Scenes.vignette.gameObject.activeSelf);
		pos = Scenes.body.transform.position;

		Scenes.player.DisableMovement();
		int plays = Scenes.stepSound.plays;
		Bob(50);
		Assert.Equal(plays, Scenes.stepSound.plays);
		Game.Near(pos, Scenes.body.transform.position);
	}

	[Fact]
	public void StepNeedsTheThresholdAndAFallBackToTheMean() {
		Game.Level(1, 1);
		Game.Run(5);
		int plays = Scenes.stepSound.plays;
		// From the -1 rest, a change of 0.2 gives no step and a change of 0.4 gives exactly one.
		// Going on to -0.1 without first coming back towards the mean gives no further step.
		Input.acceleration = new Vector3(0, -0.8f, 0);
		Game.Run(3);
		Assert.Equal(plays, Scenes.stepSound.plays);
		Input.acceleration = new Vector3(0, -0.6f, 0);
		Game.Run(3);
		Assert.Equal(plays + 1, Scenes.stepSound.plays);
		Input.acceleration = new Vector3(0, -0.1f, 0);
		Game.Run(3);
		Assert.Equal(plays + 1, Scenes.stepSound.plays);
	}

	[Fact]
	public void JoystickMovesWithDeadZoneCurveAndNoBackwardsWhenForwardsOnly() {
		Game.Level(1, 1);
		Game.Run();
		Input.SetAxis("Vertical", 0.25f);
		// Ten frames at 0.25 leave the body at its (20, 1, 0) start, so that input lies in the
		// dead zone.
		Game.Run(10);
		Game.Near(new Vector3(20, 1, 0), Scenes.body.transform.position);
		Input.SetAxis("Vertical", 0.5f);
		Game.Run(50);
		// At 0.5, the 50 frames are 1 s and cover 0.25 of speed, so the curve turns half
		// deflection into a quarter of full speed.
		Game.Near(new Vector3(20, 1, 0.25f * Scenes.walk.speed), Scenes.body.transform.position);
		Input.SetAxis("Horizontal", 1);
		Game.Run();
		Assert.Equal(0, Scenes.bodyRigidbody.velocity.x);
		Scenes.options.SetJoystickHorizontal(true);
		Game.Run();
		Assert.Equal(Scenes.walk.speed, Scenes.bodyRigidbody.velocity.x, 3);

		Scenes.options.SetBackwards(false);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", -1);
		Game.Run();
		Assert.Equal(0, Scenes.bodyRigidbody.velocity.z);
		Scenes.options.SetBackwards(true);
		Game.Run();
		Assert.Equal(-Scenes.walk.speed, Scenes.bodyRigidbody.velocity.z, 3);
	}

	[Fact]
	public void DaydreamTouchpadIsTheJoystickWithItsOwnDeadZone() {
		Game.Boot("daydream");
		Scenes.options.SetDaydreamTouchpad(true);
		EmulatedControllerProvider.isTouching = true;
		EmulatedControllerProvider.touchPos = new Vector2(0.5f, 0.3f);
		Game.Run();
		// The touch at y 0.3 lies 0.2 from the 0.5 centre and still reads 0, while y 0 at the
		// pad's edge gives 1, so a smaller y means forward. Lifting the finger returns 0.
		Assert.Equal(0, ExtraInput.GetJoystickAxis().y);
		EmulatedControllerProvider.touchPos = new Vector2(0.5f, 0);
		Game.Run();
		Assert.Equal(1, ExtraInput.GetJoystickAxis().y);
		EmulatedControllerProvider.isTouching = false;
		Game.Run();
		Assert.Equal(0, ExtraInput.GetJoystickAxis().y);
	}

	/// <summary>
	/// The pointer is the module's and the only one of the four switched on.
	/// </summary>
	static void OnlyPointerOn(GvrBasePointer pointer) {
		Assert.Same(pointer, GvrPointerInputModule.Pointer);
		GvrBasePointer[] all = { Scenes.reticle, Scenes.daydreamLaser, Scenes.oculusLeftLaser, Scenes.oculusRightLaser };
		// FindAll keeps the pointers whose objects are active, and Assert.Equal compares arrays
		// element by element, so exactly the given pointer must be on.
		Assert.Equal(new[] { pointer }, System.Array.FindAll(all, p => p.gameObject.activeSelf));
	}

	[Fact]
	public void DeviceNameChoosesHeadsetAndOnePointer() {
		Game.Boot("Daydream View");
		Assert.Equal(ExtraInput.VRHeadsetType.Daydream, ExtraInput.headsetType);
		OnlyPointerOn(Scenes.daydreamLaser);

		Game.Boot("");
		Assert.Equal(ExtraInput.VRHeadsetType.Cardboard, ExtraInput.headsetType);
		OnlyPointerOn(Scenes.reticle);
	}

	[Fact]
	public void OculusPointerFollowsTheConnectedController() {
		Game.Boot("oculus");
		Assert.Equal(ExtraInput.VRHeadsetType.Oculus, ExtraInput.headsetType);
		OnlyPointerOn(Scenes.reticle);
		OVRInput.connected = OVRInput.Controller.RTrackedRemote;
		OVRInput.active = OVRInput.Controller.RTrackedRemote;
		Game.Run();
		OnlyPointerOn(Scenes.oculusRightLaser);
		// Only the active controller moves the pointer: a newly connected controller leaves the
		// right laser in place until active changes too.
		OVRInput.connected = OVRInput.Controller.LTrackedRemote;
		Game.Run();
		Assert.Same(Scenes.oculusRightLaser, GvrPointerInputModule.Pointer);
		OVRInput.active = OVRInput.Controller.LTrackedRemote;
		Game.Run();
		OnlyPointerOn(Scenes.oculusLeftLaser);
	}

	[Fact]
	public void JoystickButtonClicksWhatThePointerIsOnExceptOnOculus() {
		Game.Boot("oculus", () => PlayerPrefs.SetInt("progress", 9));
		Game.Look(Scenes.continueButton.transform.position);
		Game.Press(ExtraInput.joystickButton);
		Assert.True(MenuActions.menuCanvas.enabled);

		Game.Boot("cardboard", () => PlayerPrefs.SetInt("progress", 9));
		// Progress 9 opens level buttons 0 to 5 only, so gazing at button 6 and pressing does
		// nothing and the menu stays open.
		Game.Look(Scenes.levelButtons[6].transform.position);
		Game.Press(ExtraInput.joystickButton);
		Assert.True(MenuActions.menuCanvas.enabled);
		Game.Look(Scenes.continueButton.transform.position);
		Game.Press(ExtraInput.joystickButton);
		Assert.False(MenuActions.menuCanvas.enabled);
		Game.Run(60);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void GearVRTouchpadClickOnContinueLoadsTheLevel() {
		Game.Boot("oculus", () => PlayerPrefs.SetInt("progress", 9));
		Game.Look(Scenes.continueButton.transform.position);
		OVRInput.active = OVRInput.Controller.Touchpad;
		OVRInput.touchpadClick = true;
		Game.Run();
		OVRInput.touchpadClick = false;
		Assert.False(MenuActions.menuCanvas.enabled);
		Game.Run(60);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void MouseJoystickControllerAndMagnetActAsOneButton() {
		Game.Boot();
		Input.SetMouseButton(0, true);
		Game.Run();
		Assert.True(ExtraInput.ButtonDown() && ExtraInput.Button());
		Game.Run();
		Assert.True(!ExtraInput.ButtonDown() && ExtraInput.Button());
		Input.SetMouseButton(0, false);
		Game.Run();
		Assert.True(ExtraInput.ButtonUp() && !ExtraInput.Button());

		Input.SetKey(ExtraInput.joystickButton, true);
		Game.Run();
		Assert.True(ExtraInput.ButtonDown());
		Input.SetKey(ExtraInput.joystickButton, false);
		EmulatedControllerProvider.clickButton = true;
		Game.Run();
		// Releasing the joystick key and pressing the controller in the same frame reports an up
		// and a down together while the button stays held.
		Assert.True(ExtraInput.ButtonUp() && ExtraInput.ButtonDown() && ExtraInput.Button());
		EmulatedControllerProvider.clickButton = false;
		Game.Run();

		Input.compass.rawVector = new Vector3(0, 40, 0);
		// The compass sits at 40 for three frames first. The jump to 200 then reads as a press,
		// held while it stays there, and the fall back to 40 reads as a release that lasts one
		// frame.
		Game.Run(3);
		Input.compass.rawVector = new Vector3(0, 200, 0);
		Game.Run();
		Assert.True(ExtraInput.ButtonDown() && ExtraInput.Button());
		Game.Run(2);
		Assert.True(!ExtraInput.ButtonDown() && ExtraInput.Button());
		Input.compass.rawVector = new Vector3(0, 40, 0);
		Game.Run();
		Assert.True(ExtraInput.ButtonUp() && !ExtraInput.Button());
		Game.Run();
		Assert.False(ExtraInput.ButtonUp());

		Scenes.options.SetMagnet(false);
		Input.compass.rawVector = new Vector3(0, 200, 0);
		Game.Run();
		Assert.False(ExtraInput.Button());
	}

	[Fact]
	public void DaydreamUsesOnlyTheControllerClick() {
		Game.Boot("daydream");
		Input.SetMouseButton(0, true);
		Game.Run();
		Assert.False(ExtraInput.ButtonDown() || ExtraInput.Button());
		EmulatedControllerProvider.clickButton = true;
		Game.Run();
		Assert.True(ExtraInput.ButtonDown() && ExtraInput.Button());
		EmulatedControllerProvider.clickButton = false;
		Game.Run();
		Assert.True(ExtraInput.ButtonUp());
	}

	[Fact]
	public void GearVRTouchpadReachesTheControllerApiAndOtherControllersDoNot() {
		Game.Boot("oculus");
		OVRInput.active = OVRInput.Controller.Touchpad;
		OVRInput.touching = true;
		OVRInput.touchPos = new Vector2(0.2f, -0.4f);
		OVRInput.touchpadClick = true;
		Game.Run();
		Assert.True(GvrControllerInput.IsTouching);
		Assert.Equal(-0.4f, GvrControllerInput.TouchPos.y);
		Assert.True(GvrControllerInput.ClickButtonDown && GvrControllerInput.ClickButton);
		OVRInput.touchpadClick = false;
		OVRInput.back = true;
		Game.Run();
		Assert.True(GvrControllerInput.ClickButtonUp && GvrController.AppButtonDown);

		OVRInput.active = OVRInput.Controller.RTrackedRemote;
		OVRInput.touchpadClick = true;
		Game.Run();
		// A touchpad click from a tracked remote is not passed on to GvrControllerInput.
		Assert.False(GvrControllerInput.ClickButton);
	}
}
