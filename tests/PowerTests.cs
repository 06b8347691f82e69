/*
 * Exercises the power system of a test level through the Game harness: every test loads a level
 * with Game.Level, steps frames or seconds, steers gaze and mouse input, then checks powered
 * flags, colours, materials, positions and audio play counts on scene objects reached through
 * Scenes. OnPane and Drag turn a local offset along a slider's pane into a world gaze point and
 * perform a press, drag and release on it. The slider, door and barrier tests rely on timing, so
 * the exact frame and second counts between steps are part of what they check.
 */
using UnityEngine;
using Xunit;

public class PowerTests {
	static Vector3 OnPane(GameObject pane, float localX) {
		// The point is built in the pane's parent space, so localX runs along the parent's x axis,
		// with a fixed z of 0.15 in that space.
		return pane.transform.parent.TransformPoint(new Vector3(localX, 0, 0.15f));
	}

	/// <summary>
	/// Gaze on the slider, press, drag the gaze along the pane to localX, release.
	/// </summary>
	static void Drag(Component slider, GameObject pane, float localX) {
		// A frame runs after each change so the press lands while the gaze is still on the slider,
		// and five frames let the drag follow the new gaze point before release.
		Game.Look(slider.transform.position);
		Game.Run();
		Input.SetMouseButton(0, true);
		Game.Run();
		Game.Look(OnPane(pane, localX));
		Game.Run(5);
		Input.SetMouseButton(0, false);
		Game.Run();
	}

	[Fact]
	public void SliderPowersForTheDraggedShareOfTimeAmountAndCreepsBack() {
		Game.Level(1, 1);
		Game.Run();
		Assert.False(Scenes.powerHub.powered);
		// The slider rests at local x 1 (see the final assertion), so dragging to 0 pulls it a
		// full unit.
		Drag(Scenes.powerSlider, Scenes.powerSlider.sliderPane, 0);
		Game.Run();
		Assert.True(Scenes.powerHub.powered && Scenes.door.powered && Scenes.platform.powered);
		Assert.Equal(1, Scenes.powerSlider.GetComponent<GvrAudioSource>().plays);
		// From x 0 the slider is near 0.5 after 1.25 s; power still holds at 2.35 s and is gone by
		// 2.55 s, which brackets a return to 1 at about 2.5 s, consistent with a creep of 0.4
		// units per second.
		Game.RunSeconds(1.25f);
		Assert.Equal(0.5f, Scenes.powerSlider.transform.localPosition.x, 1);
		Game.RunSeconds(1.1f);
		Assert.True(Scenes.powerHub.powered);
		Game.RunSeconds(0.2f);
		Assert.False(Scenes.powerHub.powered || Scenes.door.powered || Scenes.powerLight.powered);
		Assert.Equal(1, Scenes.powerSlider.transform.localPosition.x, 3);
	}

	[Fact]
	public void CountdownPausesWhileTheSliderIsHeld() {
		Game.Level(1, 1);
		Game.Run();
		// Dragging to -1 pulls two units; with the countdown paused while held, release leaves
		// about 5 s at 0.4 units per second, which the 4.9 s and 5.1 s checks bracket.
		Drag(Scenes.powerSlider, Scenes.powerSlider.sliderPane, -1);
		Game.Look(Scenes.powerSlider.transform.position);
		Input.SetMouseButton(0, true);
		Game.RunSeconds(6);
		Assert.True(Scenes.powerHub.powered);
		Input.SetMouseButton(0, false);
		Game.RunSeconds(4.9f);
		Assert.True(Scenes.powerHub.powered);
		Game.RunSeconds(0.2f);
		Assert.False(Scenes.powerHub.powered);
	}

	[Fact]
	public void UnpoweredSliderTurnsGreyAndTakesNoInput() {
		Game.Level(1, 1);
		// Set before the first frame, so the slider starts out unpowered.
		Scenes.powerSlider._powered = false;
		Game.Run();
		Drag(Scenes.powerSlider, Scenes.powerSlider.sliderPane, 0);
		// Sixty frames after the drag the slider must still sit at rest and the hub stay off.
		Game.Run(60);
		Assert.False(Scenes.powerHub.powered);
		Assert.Equal(1, Scenes.powerSlider.transform.localPosition.x, 3);
		Game.Near(Scenes.powerSlider.unpoweredColor, Scenes.powerSlider.mat.color);
	}

	[Fact]
	public void MultiInputPowerNeedsPowerCountInputsAndForwardsBoth() {
		Game.Level(1, 1);
		GameObject g = new GameObject("FirstHub");
		g.AddComponent<MeshRenderer>();
		MultiInputPower first = g.AddComponent<MultiInputPower>();
		// Two Power calls are needed before it forwards power to its listed objects.
		first.powerCount = 2;
		first.poweredObjects = new Powerable[] { Scenes.powerHub };
		Game.Run();
		Assert.False(Scenes.powerHub.powered);
		first.Power();
		Assert.False(first.powered || Scenes.powerHub.powered || Scenes.door.powered);
		first.Power();
		Assert.True(first.powered && Scenes.powerHub.powered && Scenes.door.powered && Scenes.powerPanel.powered);
		Game.Near(Scenes.powerHub.poweredColor, Scenes.powerHub.GetComponent<MeshRenderer>().material.color);
		// an input past the count, then two taken away
		first.Power();
		first.Unpower();
		first.Unpower();
		// Whether the third input is counted (net one) or capped at two (net zero), the result is
		// below the count, so everything downstream ends unpowered.
		Assert.False(first.powered || Scenes.powerHub.powered || Scenes.door.powered || Scenes.powerPanel.powered);
		Game.Near(Scenes.powerHub.unpoweredColor, Scenes.powerHub.GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void PoweredLooksFadeTheColourAndSwapTheMaterial() {
		Game.Level(1, 1);
		Game.Run();
		Scenes.powerHub.Power();
		Material mat = Scenes.powerLight.GetComponent<MeshRenderer>().material;
		Game.Run();
		// A green channel between 0.5 and 0.9 after one frame shows the colour fading rather than
		// jumping.
		Assert.True(mat.color.g > 0.5f && mat.color.g < 0.9f);
		Game.Run(60);
		Game.Near(Scenes.powerLight.poweredCol, mat.color);
		// Assert.Same checks that the shared material is swapped by reference, not tinted.
		Assert.Same(Scenes.powerPanel.powerMat, Scenes.powerPanel.GetComponent<MeshRenderer>().sharedMaterial);
		Scenes.powerHub.Unpower();
		Game.Run(60);
		Game.Near(Scenes.powerLight.unpoweredCol, mat.color);
		Assert.Same(Scenes.powerPanel.unpoweredMat, Scenes.powerPanel.GetComponent<MeshRenderer>().sharedMaterial);
	}

	[Fact]
	public void PlatformRaisesToTheZoneHeightAndLowersBack() {
		Game.Level(1, 1);
		Game.Run();
		GvrAudioSource audio = Scenes.platform.GetComponent<GvrAudioSource>();
		Scenes.platform.Power();
		Game.Run(5);
		Assert.True(audio.isPlaying);
		Assert.Equal(1, audio.plays);
		Game.Run(100);
		Game.Near(new Vector3(30, 2, 5), Scenes.platform.transform.position);
		Assert.False(audio.isPlaying);
		Scenes.platform.Unpower();
		Game.Run(100);
		Game.Near(new Vector3(30, 0, 5), Scenes.platform.transform.position);

		// With the collider disabled, the same Power raises the platform to height 3 instead of 2.
		Scenes.platform.GetComponent<BoxCollider>().enabled = false;
		Game.Run();
		Scenes.platform.Power();
		Game.Run(100);
		Game.Near(new Vector3(30, 3, 5), Scenes.platform.transform.position);
	}

	[Fact]
	public void NewHeightTakesEffectOnlyWhileHeadingUp() {
		Game.Level(1, 1);
		Game.Run();
		// Called while unpowered, the new height is ignored and the platform stays at 0.
		Scenes.platform.SetNewHeight(1);
		Game.Run(50);
		Game.Near(new Vector3(30, 0, 5), Scenes.platform.transform.position);
		Scenes.platform.Power();
		Scenes.platform.SetNewHeight(1);
		Game.Run(50);
		Game.Near(new Vector3(30, 1, 5), Scenes.platform.transform.position);
	}

	[Fact]
	public void DoorSliderPulledPastXDistOpensTheDoor() {
		Game.Level(1, 2);
		Scenes.doorSlider.visPaneLeft.localPosition += new Vector3(0, 0, 0.3f);
		Game.Run();
		Scenes.powerHub.Power();
		Game.Near(Scenes.door.doorPowered, Scenes.door.GetComponent<MeshRenderer>().material.color);
		Assert.Same(Scenes.door.framePowered, Scenes.door.lineMaterials[0].sharedMaterial);
		Assert.Same(Scenes.door.linePowered, Scenes.door.lineMaterials[1].sharedMaterial);
		// A pull to -1.6 opens the door, while the companion test shows -0.8 falls short.
		Drag(Scenes.doorSlider, Scenes.doorSlider.sliderPane, -1.6f);
		Assert.True(Scenes.doorSlider.GetComponent<GvrAudioSource>().plays > 0);
		Game.Run(60);
		Assert.True(Scenes.door.open);
		Assert.False(Scenes.door.transform.GetChild(0).gameObject.activeSelf || Scenes.door.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(Scenes.door.doorCollider.enabled);
		Assert.True(Scenes.door.portal.open);
		Assert.True(Scenes.door.GetComponent<GvrAudioSource>().plays > 0);
		Assert.Equal(Scenes.door.openScale, Scenes.door.transform.localScale.x, 1);
	}

	[Fact]
	public void DoorSliderShortOfXDistSpringsBackLocked() {
		Game.Level(1, 2);
		Game.Run();
		Scenes.powerHub.Power();
		Drag(Scenes.doorSlider, Scenes.doorSlider.sliderPane, -0.8f);
		Game.Run(60);
		Assert.False(Scenes.door.activated);
		Assert.Equal(1, Scenes.doorSlider.transform.localPosition.x, 2);
	}

	[Fact]
	public void BarrierDoorClosesOnceAndShowsTheHole() {
		Game.Level();
		Game.Run();
		BarrierDoor barrier = Scenes.barrier;
		// A second CloseDoor must not close again, which the single audio play confirms.
		barrier.CloseDoor();
		barrier.CloseDoor();
		Assert.False(barrier.portal.open);
		Assert.Equal(1, barrier.GetComponent<GvrAudioSource>().plays);
		Game.Run(5);
		// The closed door shrinks from a scale of 5, and its hole appears only once the shrink has
		// run on for more frames.
		Assert.True(barrier.closedDoor.localScale.x < 4.5f);
		Assert.False(barrier.closedDoorHole.gameObject.activeSelf);
		Game.Run(60);
		Assert.True(barrier.closedDoorHole.gameObject.activeSelf);
		barrier.OpenDoor();
		Game.Run(60);
		Assert.True(barrier.portal.open);
		Assert.Equal(5, barrier.closedDoor.localScale.x, 1);
	}
}
