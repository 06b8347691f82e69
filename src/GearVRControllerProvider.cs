/*
 * Feeds the Gvr controller API from OVRInput, treating the Oculus touchpad as a Gvr controller.
 * ReadState fills the supplied state. When the active controller is not the touchpad, it reports
 * an error and returns early. Otherwise it copies orientation, acceleration, angular velocity,
 * touch data, the Back button (as the app button) and touchpad clicks. The home button and battery
 * get fixed values, and battery status is reported as unsupported.
 */
using Gvr.Internal;
using UnityEngine;

internal class GearVRControllerProvider : Gvr.Internal.IControllerProvider 
{
  public GearVRControllerProvider() {}

  public bool SupportsBatteryStatus 
  {
	    get { return false; }
  }

  public void OnPause() {}

  public void OnResume() {}

  public void ReadState(Gvr.Internal.ControllerState outState) 
	{
        var touchpadController = OVRInput.Controller.Touchpad;

        outState.connectionState = GvrConnectionState.Disconnected;
        if (OVRInput.GetActiveController() == touchpadController)
		{
            outState.connectionState = GvrConnectionState.Connected;
            outState.apiStatus = GvrControllerApiStatus.Ok;
        }
        else 
		{
		      // This path returns before any pose, touch or button field is written, so those
		      // fields keep whatever values outState already held.
		      outState.connectionState = GvrConnectionState.Error;
		      outState.apiStatus = GvrControllerApiStatus.Error;
		      outState.errorDetails = "no controller";
		      return;
        }

        // The pose is read from the touchpad controller while touch and buttons use
        // Controller.Active. The check above has made these the same controller.
        outState.orientation = OVRInput.GetLocalControllerRotation(touchpadController);
        outState.accel = OVRInput.GetLocalControllerAcceleration(touchpadController);
        outState.gyro = OVRInput.GetLocalControllerAngularVelocity(touchpadController);

        outState.isTouching = OVRInput.Get(OVRInput.Touch.PrimaryTouchpad, OVRInput.Controller.Active);
        outState.touchPos = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad, OVRInput.Controller.Active);
        outState.touchDown = OVRInput.GetDown(OVRInput.Touch.PrimaryTouchpad, OVRInput.Controller.Active);
        outState.touchUp = OVRInput.GetUp(OVRInput.Touch.PrimaryTouchpad, OVRInput.Controller.Active);

        // The raw Back button supplies the down, held and up states of the Gvr app button.
        outState.appButtonDown = OVRInput.GetDown(OVRInput.RawButton.Back, OVRInput.Controller.Active);
        outState.appButtonState = OVRInput.Get(OVRInput.RawButton.Back, OVRInput.Controller.Active);
        outState.appButtonUp = OVRInput.GetUp(OVRInput.RawButton.Back, OVRInput.Controller.Active);

        outState.homeButtonDown = false;
        outState.homeButtonState = false;

        // A press on the touchpad counts as the Gvr click button.
        outState.clickButtonDown = OVRInput.GetDown(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);
        outState.clickButtonState = OVRInput.Get(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);
        outState.clickButtonUp = OVRInput.GetUp(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);

        outState.recentered = OVRInput.GetControllerWasRecentered(OVRInput.Controller.Active);

        // Always false.
        outState.isCharging = false;

        // Always full.
        outState.batteryLevel = GvrControllerBatteryLevel.Full;
  }
}
