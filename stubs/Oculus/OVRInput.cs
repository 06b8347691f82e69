// Stand-in for the Oculus utilities' input API, over a device state the host sets. A press or
// release shows as Down or Up only in the frame after the change.
using System;
using UnityEngine;

public static class OVRInput {
	[Flags]
	public enum Controller {
		None = 0,
		LTrackedRemote = 1,
		RTrackedRemote = 2,
		Touchpad = 4,
		Active = 1 << 30,
		All = ~None
	}

	public enum Button {
		Back,
		PrimaryTouchpad
	}

	public enum RawButton {
		Back
	}

	public enum Touch {
		PrimaryTouchpad
	}

	public enum Axis2D {
		PrimaryTouchpad
	}

	// host-side device state
	public static Controller connected, active;
	public static bool back, touchpadClick, touching, recentered;
	public static Vector2 touchPos;
	public static Quaternion rotation = Quaternion.identity;
	public static Vector3 acceleration, angularVelocity;

	private static int _frame = -1;
	private static bool[] _now = new bool[3], _was = new bool[3];

	/// <summary>
	/// Index 0 is Back, 1 the touchpad click, 2 the touch; the query must name the active
	/// controller.
	/// </summary>
	private static bool State(int index, Controller c, bool down, bool up) {
		if (_frame != Time.frameCount) {
			_frame = Time.frameCount;
			_was = _now;
			_now = new[] { back, touchpadClick, touching };
		}
		if (c != Controller.Active && (c & active) == 0) {
			return false;
		}
		if (down) return _now[index] && !_was[index];
		if (up) return !_now[index] && _was[index];
		return _now[index];
	}

	public static bool Get(Button b, Controller c = Controller.Active) { return State((int)b, c, false, false); }
	public static bool GetDown(Button b, Controller c = Controller.Active) { return State((int)b, c, true, false); }
	public static bool GetUp(Button b, Controller c = Controller.Active) { return State((int)b, c, false, true); }
	public static bool Get(RawButton b, Controller c = Controller.Active) { return State(0, c, false, false); }
	public static bool GetDown(RawButton b, Controller c = Controller.Active) { return State(0, c, true, false); }
	public static bool GetUp(RawButton b, Controller c = Controller.Active) { return State(0, c, false, true); }
	public static bool Get(Touch t, Controller c = Controller.Active) { return State(2, c, false, false); }
	public static bool GetDown(Touch t, Controller c = Controller.Active) { return State(2, c, true, false); }
	public static bool GetUp(Touch t, Controller c = Controller.Active) { return State(2, c, false, true); }

	/// <summary>
	/// The controller argument is ignored here, and the position reads zero whenever touching is
	/// false. Oculus reports each controller's own touchpad.
	/// </summary>
	public static Vector2 Get(Axis2D axis, Controller c = Controller.Active) {
		return touching ? touchPos : new Vector2(0, 0);
	}

	public static Controller GetActiveController() { return active; }
	public static bool IsControllerConnected(Controller c) { return (connected & c) != 0; }
	/// <summary>
	/// These three ignore c as well, so every controller reports the same host-set rotation,
	/// acceleration and angular velocity. Oculus gives each controller its own values.
	/// </summary>
	public static Quaternion GetLocalControllerRotation(Controller c) { return rotation; }
	public static Vector3 GetLocalControllerAcceleration(Controller c) { return acceleration; }
	public static Vector3 GetLocalControllerAngularVelocity(Controller c) { return angularVelocity; }
	public static bool GetControllerWasRecentered(Controller c = Controller.Active) { return recentered; }
}
