// Stand-in for the Google VR SDK's controller API. The state is read once a frame from a
// controller provider: the project's GearVRControllerProvider on an Oculus device, otherwise an
// emulated Daydream controller set host-side.
using Gvr.Internal;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// The SDK's enum numbers Error as -1 and also has Scanning and Connecting, which this stub lacks.
/// </summary>
public enum GvrConnectionState {
	Error,
	Disconnected,
	Connected
}

/// <summary>
/// This stub has only Error and Ok, while the SDK's enum also has Unsupported, NotAuthorized and
/// other failure statuses.
/// </summary>
public enum GvrControllerApiStatus {
	Error,
	Ok
}

/// <summary>
/// This stub has only Full, while the SDK's enum runs from Unknown and CriticalLow up to Full.
/// </summary>
public enum GvrControllerBatteryLevel {
	Full
}

public static class GvrControllerInput {
	private static ControllerState _state = new ControllerState();
	private static IControllerProvider _provider;
	private static bool _providerIsOculus;
	private static int _frame = -1;

	internal static ControllerState State {
		get {
			if (_frame != Time.frameCount) {
				_frame = Time.frameCount;
				bool oculus = XRSettings.loadedDeviceName.ToLower().Contains("oculus");
				if (_provider == null || oculus != _providerIsOculus) {
					_provider = oculus ? (IControllerProvider)new GearVRControllerProvider() : new EmulatedControllerProvider();
					_providerIsOculus = oculus;
				}
				_provider.ReadState(_state);
			}
			return _state;
		}
	}

	public static bool IsTouching { get { return State.isTouching; } }
	public static Vector2 TouchPos { get { return State.touchPos; } }
	public static bool ClickButton { get { return State.clickButtonState; } }
	public static bool ClickButtonDown { get { return State.clickButtonDown; } }
	public static bool ClickButtonUp { get { return State.clickButtonUp; } }
}

public static class GvrController {
	public static bool AppButtonDown { get { return GvrControllerInput.State.appButtonDown; } }
}

/// <summary>
/// A Daydream controller whose touchpad and buttons the host sets; presses and releases show as
/// Down and Up in the next frame read.
/// </summary>
public class EmulatedControllerProvider : IControllerProvider {
	public static bool isTouching, clickButton, appButton;
	public static Vector2 touchPos;
	private bool _lastClick, _lastApp;

	public bool SupportsBatteryStatus { get { return false; } }

	public void OnPause() {}

	public void OnResume() {}

	public void ReadState(ControllerState outState) {
		outState.connectionState = GvrConnectionState.Connected;
		outState.apiStatus = GvrControllerApiStatus.Ok;
		outState.isTouching = isTouching;
		outState.touchPos = touchPos;
		outState.clickButtonState = clickButton;
		outState.clickButtonDown = clickButton && !_lastClick;
		outState.clickButtonUp = !clickButton && _lastClick;
		outState.appButtonState = appButton;
		outState.appButtonDown = appButton && !_lastApp;
		outState.appButtonUp = !appButton && _lastApp;
		_lastClick = clickButton;
		_lastApp = appButton;
	}
}

namespace Gvr.Internal {
	public interface IControllerProvider {
		bool SupportsBatteryStatus { get; }
		void OnPause();
		void OnResume();
		void ReadState(ControllerState outState);
	}

	public class ControllerState {
		public GvrConnectionState connectionState;
		public GvrControllerApiStatus apiStatus;
		public string errorDetails;
		public Quaternion orientation;
		public Vector3 accel, gyro;
		public bool isTouching, touchDown, touchUp;
		public Vector2 touchPos;
		public bool appButtonDown, appButtonState, appButtonUp;
		public bool homeButtonDown, homeButtonState;
		public bool clickButtonDown, clickButtonState, clickButtonUp;
		public bool recentered, isCharging;
		public GvrControllerBatteryLevel batteryLevel;
	}
}
