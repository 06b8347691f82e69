/*
 * Loads user options from PlayerPrefs into static fields and UI controls. Each setter writes all
 * options back and pushes the change to the player through ApplyOptions. When the stored version
 * differs from releaseVer, every key is reset to its default before loading. Update also runs a
 * joystick-button capture mode, started by SetJoystickButton, that saves the chosen button name
 * for ExtraInput.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// every single option ever
/// </summary>
public class Options : MonoBehaviour
{
    /// <summary>
    /// Changing this value makes the next LoadOptions reset every stored option to its default.
    /// </summary>
    public static int releaseVer = 13;

    public static float sensitivity;
    public static float visibleSensitivity;
    public static bool backwards;
    public static bool stepSound;
    public static bool magnetEnabled;
    public static bool daydreamTouchpad;
    public static bool joystickHorizontalMovement;
    public static bool vignette;
    public static Player _player;

    private int verNum = -1;
    public Text sliderText;
    public Slider sliderSensitivity;
    public Toggle togBackwards;
    public Toggle togSound;
    public Toggle togMagnet;
    public Toggle togVignette;
    public Toggle togDaydreamTouchpad;
    public Toggle togJoystickHorizontal;
    
    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        LoadOptions();
    }

    private bool waitingForInput;
    private float waitTimer;
    private string oldButton;
    public Text buttonText;

    void Update()
    {
        if (waitingForInput)
        {
            waitTimer += Time.deltaTime;
            // Capture gives up after 10 seconds of accumulated frame time and shows the current
            // button again.
            if (waitTimer > 10)
            {
                waitingForInput = false;
                buttonText.text = ExtraInput.joystickButton;
            }
            else
            {
                buttonText.text = "press a button";
                string foundButton = string.Empty;

                // Scans joysticks 1 to 3 and buttons 0 to 18 without stopping early. If several
                // buttons are held, the last one in scan order is kept. A button already held when
                // capture starts is taken at once.
                for (int j = 1; j < 4; j++)
                {
                    for (int i = 0; i < 19; i++)
                    {
                        string str = "joystick " + j + " button " + i;
                        if (Input.GetKey(str))
                        {
                            waitingForInput = false;
                            buttonText.text = str;
                            foundButton = str;
                            PlayerPrefs.SetString("button", foundButton);
                            ExtraInput.joystickButton = str;
                        }
                    }
                }
            }
        }
    }

    public void LoadOptions()
    {
        verNum = PlayerPrefs.GetInt("version", -1);
        // The version is saved before ResetSettings, whose nested LoadOptions call therefore skips
        // this branch. This call then reloads the freshly written defaults.
        if (verNum != releaseVer)
        {
            PlayerPrefs.SetInt("version", releaseVer);
            ResetSettings();
        }
        visibleSensitivity = PlayerPrefs.GetFloat("sensitivity", 0.65f);
        backwards = PlayerPrefs.GetInt("backwardsEnabled", 1) == 1;
        stepSound = PlayerPrefs.GetInt("playStepSounds", 1) == 1;
        magnetEnabled = PlayerPrefs.GetInt("useMagnet", 1) == 1;
        vignette = (PlayerPrefs.GetInt("vignette", 1) == 1);
        daydreamTouchpad = PlayerPrefs.GetInt("daydreamTouchpad", 0) == 1;
        joystickHorizontalMovement = PlayerPrefs.GetInt("joystickHorizontalMovement", 0) == 1;
        // The button name is written only by capture and by ResetSettings. SaveOptions does not
        // store it.
        ExtraInput.joystickButton = PlayerPrefs.GetString("button", "joystick 1 button 1");
        togBackwards.isOn = backwards;
        togMagnet.isOn = magnetEnabled;
        togSound.isOn = stepSound;
        togDaydreamTouchpad.isOn = daydreamTouchpad;
        togJoystickHorizontal.isOn = joystickHorizontalMovement;
        togVignette.isOn = vignette;
        // This also calls SaveOptions, so loading rewrites every key it just read.
        SetSensitivity(visibleSensitivity);
        buttonText.text = ExtraInput.joystickButton;
        _player.ApplyOptions();
    }

    public void SaveOptions()
    {
        PlayerPrefs.SetFloat("sensitivity", visibleSensitivity);
        PlayerPrefs.SetInt("backwardsEnabled", backwards ? 1 : 0);
        PlayerPrefs.SetInt("playStepSounds", stepSound ? 1 : 0);
        PlayerPrefs.SetInt("useMagnet", magnetEnabled ? 1 : 0);
        PlayerPrefs.SetInt("vignette", vignette ? 1 : 0);
        PlayerPrefs.SetInt("daydreamTouchpad", daydreamTouchpad ? 1 : 0);
        PlayerPrefs.SetInt("joystickHorizontalMovement", joystickHorizontalMovement ? 1 : 0);
    }

    public void SetMagnet(bool val)
    {
        magnetEnabled = val;
        _player.ApplyOptions();
        SaveOptions();
    }

    public void SetBackwards(bool val)
    {
        backwards = val;
        _player.ApplyOptions();
        SaveOptions();
    }

    public void SetStepSound(bool val)
    {
        stepSound = val;
        _player.ApplyOptions();
        SaveOptions();
    }

    public void SetComfortVignette(bool val)
    {
        vignette = val;
        _player.ApplyOptions();
        SaveOptions();
    }

    /// <summary>
    /// Inverts the slider value onto the range 0.1 to 0.7. For example, 0.65 gives 0.1 + 0.35 * 0.6
    /// = 0.31. A value of 0 gives 0.7, and 1 gives 0.1.
    /// </summary>
    public void SetSensitivity(float val)
    {
        visibleSensitivity = val;
        float min = 0.1f;
        float max = 0.7f;

        float diff = max - min;

        float invertedVal = 1 - val;
        float actualVal = min + invertedVal*diff;
        Debug.Log(actualVal);

        sensitivity = actualVal;
        sliderText.text = val.ToString("0.00");
        sliderSensitivity.value = val;
        _player.ApplyOptions();
        SaveOptions();

    }

    public void ResetSettings()
    {
        PlayerPrefs.SetFloat("sensitivity", 0.65f);
        PlayerPrefs.SetInt("backwardsEnabled", 1);
        PlayerPrefs.SetInt("playStepSounds", 1);
        PlayerPrefs.SetInt("useMagnet", 1);
        PlayerPrefs.SetInt("vignette", 1);
        PlayerPrefs.SetInt("daydreamTouchpad", 0);
        PlayerPrefs.SetInt("joystickHorizontalMovement", 0);
        PlayerPrefs.SetString("button", "joystick 1 button 1");
        LoadOptions();
        _player.ApplyOptions();
    }

    public void SetJoystickButton()
    {
        waitingForInput = true;
        waitTimer = 0;
        oldButton = ExtraInput.joystickButton;
    }

    /// <summary>
    /// The argument is not read. The call only reapplies and saves the current options.
    /// </summary>
    public void SetInputType(bool val)
    {
        _player.ApplyOptions();
        SaveOptions();
    }

    public void SetDaydreamTouchpad(bool val)
    {
        daydreamTouchpad = val;
        _player.ApplyOptions();
        SaveOptions();
    }

    public void SetJoystickHorizontal(bool val)
    {
        joystickHorizontalMovement = val;
        _player.ApplyOptions();
        SaveOptions();
    }
}
