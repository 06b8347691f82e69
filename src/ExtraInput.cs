/*
 * Works out the headset type from the loaded XR device name, keeps the matching pointer active for
 * the Gvr pointer input module, and offers static helpers that merge mouse, joystick, Gvr
 * controller, Oculus touchpad and magnet input into movement axes and button states. Awake sets
 * the static instance and headsetType, and the static helpers read both, so they depend on Awake
 * having run. Each Update re-selects the pointer when an Oculus controller appears or changes,
 * turns joystick presses into Gvr trigger-downs, and advances the magnet data to derive one-frame
 * down and up edges. ButtonDown and ButtonUp read those edges.
 */
using System;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// handles movement input, does some things with the Gvr input for pointing and the magnet
/// </summary>
public class ExtraInput : MonoBehaviour
{
    public enum VRHeadsetType
    {
        Cardboard,
        Daydream,
        Oculus
    }

    /// <summary>
    /// Set once in Awake. Every static helper below branches on it, so it decides which devices
    /// count as input.
    /// </summary>
    public static VRHeadsetType headsetType;
    public GvrPointerInputModule pointerInput;
    public ParsedMagnetData magnetData;
    public GvrLaserPointer GvrControllerInputPointerObject;
    public GvrReticlePointer reticlePointerObject;
    public GvrLaserPointer OculusLeftHandLaser;
    public GvrLaserPointer OculusRightHandLaser;
    public static ExtraInput instance;

    /// <summary>
    /// True only on the frame the magnet first reads down. _magnetWasDown keeps the previous
    /// frame's reading that this is compared with.
    /// </summary>
    private bool _magnetJustDown;
    private bool _magnetWasDown;

    /// <summary>
    /// Same edge pattern as above, but for the magnet reading up.
    /// </summary>
    private bool _magnetJustUp;
    private bool _magnetWasUp;

    //for movement instead of walking
    public static bool useTouchpad;
    public static bool allowHorizontal;

    /// <summary>
    /// Overwritten on every GetJoystickAxis call and returned from it, so it holds the last axis
    /// handed out.
    /// </summary>
    public static Vector2 lastAxisRead;

    private OVRInput.Controller _lastOculusController;
    private bool oculusControllerConnected;
    private OVRInput.Controller cont;
    public GvrLaserPointer testLaser;
    public static string CARDBOARD_DEVICE_NAME = "cardboard";
    public static string DAYDREAM_DEVICE_NAME = "daydream";
    public static string OCULUS_DEVICE_NAME = "oculus";
    public static bool useMagnet = true;
    /// <summary>
    /// GetVerticalJoystickAxis applies this to one axis. GetJoystickAxis applies it to the vector's
    /// magnitude, unless a Daydream or Oculus touchpad zone replaces it.
    /// </summary>
    public static float joystickDeadZone = 0.3f;
    public static float daydreamDeadZone = 0.5f;
    public static float oculusDeadZone = 0.5f;
    /// <summary>
    /// Key name passed to Input.GetKey, GetKeyDown and GetKeyUp. Options overwrites it from
    /// PlayerPrefs and from its button-capture mode.
    /// </summary>
    public static string joystickButton = "joystick 1 button 1";

    void Awake()
    {
        instance = this;

        Debug.Log("Device name: " + XRDevice.model);
        // Matching is case-insensitive and checks Daydream first. Any other name, including an
        // empty one, falls through to Cardboard.
        if (XRSettings.loadedDeviceName.ToLower().Contains(DAYDREAM_DEVICE_NAME))
        {
            headsetType = VRHeadsetType.Daydream;
            Debug.Log("daydream");
        }
        else if (XRSettings.loadedDeviceName.ToLower().Contains(OCULUS_DEVICE_NAME))
        {
            headsetType = VRHeadsetType.Oculus;
            Debug.Log("oculus");
        }
        else
        {//for development
            Debug.Log("cardboard");
            headsetType = VRHeadsetType.Cardboard;
        }

        // Update advances this object every frame while useMagnet is set, and the button helpers
        // read it.
        magnetData = new ParsedMagnetData();
    }

    /// <summary>
    /// Starts true so the first Update picks a pointer. Update sets it again when an Oculus
    /// controller appears or the active one changes.
    /// </summary>
    private bool needPointerUpdate = true;
    /// <summary>
    /// Each branch enables one pointer object, disables the others it touches, and makes that
    /// pointer GvrPointerInputModule.Pointer. On Oculus the left remote wins when both remotes are
    /// connected. With neither connected it falls back to the reticle and leaves
    /// oculusControllerConnected false, so Update keeps polling for a remote.
    /// </summary>
    private void ActivateProperPointer()
    {
        if (headsetType == VRHeadsetType.Cardboard)
        {
            reticlePointerObject.gameObject.SetActive(true);
            if (GvrControllerInputPointerObject != null)
            {
                GvrControllerInputPointerObject.gameObject.SetActive(false);
            }
            GvrPointerInputModule.Pointer = reticlePointerObject;
        }
        else if (headsetType == VRHeadsetType.Daydream)
        {
            reticlePointerObject.gameObject.SetActive(false);
            GvrControllerInputPointerObject.gameObject.SetActive(true);
            GvrPointerInputModule.Pointer = GvrControllerInputPointerObject;
        }
        else if (headsetType == VRHeadsetType.Oculus)
        {
            OVRInput.Controller activeController = OVRInput.GetActiveController();
            // Stored so Update can spot when the active controller changes and re-run this method.
            _lastOculusController = activeController;
            if (OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote))
            {
                print("left hand detected");
                reticlePointerObject.gameObject.SetActive(false);
                OculusRightHandLaser.gameObject.SetActive(false);
                OculusLeftHandLaser.gameObject.SetActive(true);
                GvrPointerInputModule.Pointer = OculusLeftHandLaser;
                oculusControllerConnected = true;
            }
            else if (OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote))
            {
                print("right hand detected");
                reticlePointerObject.gameObject.SetActive(false);
                OculusLeftHandLaser.gameObject.SetActive(false);
                OculusRightHandLaser.gameObject.SetActive(true);
                GvrPointerInputModule.Pointer = OculusRightHandLaser;
                oculusControllerConnected = true;
            }
            else
            {
                print("defaulting to touchpad detected");
                reticlePointerObject.gameObject.SetActive(true);
                OculusLeftHandLaser.gameObject.SetActive(false);
                OculusRightHandLaser.gameObject.SetActive(false);

                GvrPointerInputModule.Pointer = reticlePointerObject;
            }
        }
        else
        {
            print("defaulting to touchpad detected");
            reticlePointerObject.gameObject.SetActive(true);
            OculusLeftHandLaser.gameObject.SetActive(false);
            OculusRightHandLaser.gameObject.SetActive(false);

            GvrPointerInputModule.Pointer = reticlePointerObject;
        }
        needPointerUpdate = false;
    }

    void Update()
    {
        //for oculus we need to somehow do some weird checks to see whether to show the touchpad or real controllers, so this is that
        if (headsetType == VRHeadsetType.Oculus)
        {
            // Until a remote has been found, connection is polled every frame. After that only a
            // change of active controller triggers a new pointer choice.
            if (oculusControllerConnected == false)
            {
                if (OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote) ||
                    OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote))
                {
                    needPointerUpdate = true;
                }
            }
            else
            {
                cont = OVRInput.GetActiveController();
                if (cont != _lastOculusController)
                {
                    print("controller changed: " + cont);
                    _lastOculusController = cont;
                    needPointerUpdate = true;
                }
            }
        }
        if (needPointerUpdate)
        {
            ActivateProperPointer();
        }
        // Oculus is excluded. On the other headsets a joystick press is passed to the module as a
        // trigger-down, so it acts like a Gvr click.
        if (JoystickButtonPressed() && headsetType != VRHeadsetType.Oculus)
        { //this allows for joystick input to trigger the gvr 'click' which is used primarily for the pointer input module stuff
            pointerInput.Impl.HandleTriggerDown();
        }
        if (useMagnet)
        {
            // The reading must be advanced before the edges below are computed, or they would
            // compare stale values.
            magnetData.Update();
            // Gives a one-frame edge: true on the first frame IsDown holds, false while it is still
            // held, then true again only after a frame without it.
            _magnetJustDown = magnetData.IsDown() && !_magnetWasDown;
            _magnetWasDown = magnetData.IsDown();
            // Mirrors the down edge: true only on the first frame IsUp holds after a frame where
            // it did not.
            if (magnetData.IsUp() && !_magnetWasUp)
            {
                _magnetJustUp = true;
            }
            else
            {
                _magnetJustUp = false;
            }
            _magnetWasUp = magnetData.IsUp();
        }
    }

    /// <summary>
    /// This is a level, not an edge: it stays true for as long as the magnet reads down.
    /// </summary>
    public static bool MagnetPressed()
    {
        return instance.magnetData.IsDown();
    }

    public static bool ScreenPressed()
    {
        return ButtonDown();
    }

    public static bool JoystickButtonPressed()
    {
        return Input.GetKeyDown(joystickButton);
    }

    public static float GetHorizontalJoystickAxis()
    {
        return Input.GetAxisRaw("Horizontal");
    }

    /// <summary>
    /// With the Daydream touchpad in use, TouchPos.y maps to (0.5 - y) * 2, so y 0 gives 1, y 1
    /// gives -1, and y 0.2 gives 0.6. The per-axis joystick dead zone of 0.3 still applies here.
    /// For example, y 0.4 gives 0.2, which is returned as 0.
    /// </summary>
    public static float GetVerticalJoystickAxis()
    {
        float axis = Input.GetAxisRaw("Vertical");
        if (headsetType == VRHeadsetType.Daydream && useTouchpad)
        {
            if (GvrControllerInput.IsTouching)
            {
                axis = (0.5f - GvrControllerInput.TouchPos.y)*2f;
            }
            else
            {
                axis = 0;
            }
            print(axis);
        }
        if (Mathf.Abs(axis) > joystickDeadZone)
        {
            return axis;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// GetJoystickAxis passes both axes through this curve on every headset, after the dead zone
    /// has been applied.
    /// </summary>
    public AnimationCurve touchpadInputCurve;

    /// <summary>
    /// Reads raw axes, swaps in touchpad values where selected, and clears x when horizontal
    /// movement is off before testing the dead zone against the vector length. For example, a
    /// Daydream touch at (0.7, 0.3) gives (0.4, 0.4), whose magnitude of about 0.57 passes 0.5.
    /// Inside the dead zone each axis becomes curve(0), not a literal 0.
    /// </summary>
    public static Vector2 GetJoystickAxis()
    {
        lastAxisRead.x = Input.GetAxisRaw("Horizontal");
        lastAxisRead.y = Input.GetAxisRaw("Vertical");
        float dead = joystickDeadZone;
        if (headsetType == VRHeadsetType.Daydream && useTouchpad)
        {
            if (GvrControllerInput.IsTouching)
            {
                lastAxisRead.y = (0.5f - GvrControllerInput.TouchPos.y)*2f;
                lastAxisRead.x = (GvrControllerInput.TouchPos.x - 0.5f)*2f;
            }
            else
            {
                lastAxisRead.x = 0;
                lastAxisRead.y = 0;
            }
            dead = daydreamDeadZone;
        }
        else if (headsetType == VRHeadsetType.Oculus && useTouchpad)
        {
            // The Oculus touchpad vector is read from the active controller and used unscaled.
            Vector2 axis = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad, OVRInput.Controller.Active);
            lastAxisRead.x = axis.x;
            lastAxisRead.y = axis.y;
            dead = oculusDeadZone;
        }
        if (!allowHorizontal)
        {
            lastAxisRead.x = 0;
        }
        if (lastAxisRead.magnitude < dead)
        {
            lastAxisRead.x = 0;
            lastAxisRead.y = 0;
        }
        lastAxisRead.x = instance.touchpadInputCurve.Evaluate(lastAxisRead.x);
        lastAxisRead.y = instance.touchpadInputCurve.Evaluate(lastAxisRead.y);
        return lastAxisRead;
    }

    /// <summary>
    /// Level-triggered. On Daydream only the controller click counts. Elsewhere mouse button 0, the
    /// joystick key and the Gvr click count, plus the magnet when useMagnet is set.
    /// </summary>
    public static bool Button()
    {
        if (headsetType == VRHeadsetType.Daydream)
        {
            return GvrControllerInput.ClickButton;
        }
        else if (useMagnet)
        {
            return Input.GetMouseButton(0) || Input.GetKey(joystickButton) || GvrControllerInput.ClickButton ||
                   instance.magnetData.IsDown();
        }
        else
        {
            return Input.GetMouseButton(0) || Input.GetKey(joystickButton) || GvrControllerInput.ClickButton;
        }
    }

    /// <summary>
    /// The magnet part is the edge computed in the latest ExtraInput.Update, so it is true for one
    /// frame per press.
    /// </summary>
    public static bool ButtonDown()
    {
        if (headsetType == VRHeadsetType.Daydream)
        {
            return GvrControllerInput.ClickButtonDown;
        }
        else if (useMagnet)
        {
            return Input.GetMouseButtonDown(0) || Input.GetKeyDown(joystickButton) || GvrControllerInput.ClickButtonDown ||
                   instance._magnetJustDown;
        }
        else
        {
            return Input.GetMouseButtonDown(0) || Input.GetKeyDown(joystickButton) || GvrControllerInput.ClickButtonDown;
        }
    }

    /// <summary>
    /// Uses the same sources as ButtonDown. The magnet part uses the up edge from Update.
    /// </summary>
    public static bool ButtonUp()
    {
        if (headsetType == VRHeadsetType.Daydream)
        {
            return GvrControllerInput.ClickButtonUp;
        }
        else if (useMagnet)
        {
            return Input.GetMouseButtonUp(0) || Input.GetKeyUp(joystickButton) || GvrControllerInput.ClickButtonUp ||
                   instance._magnetJustUp;
        }
        else
        {
            return Input.GetMouseButtonUp(0) || Input.GetKeyUp(joystickButton) || GvrControllerInput.ClickButtonUp;
        }
    }
}
