/*
 * Persistent player singleton that caches the physics body, walking controller, step sound and
 * hurt overlay from the object tagged "playerRigidBody". It then freezes or frees movement, fades
 * the overlay's alpha, and copies the static Options onto those components. Other scripts reach it
 * through the static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStep;

public class Player : MonoBehaviour {
	public static Player instance;
	private WIPController _wipController;
	public PlaySoundOnStep _soundStep;
	public Rigidbody _playerRigidBody;
	private MeshRenderer _effectPlane;

	void Awake() {
		// Assigned in Awake, which runs before any Start, so Start methods elsewhere can already
		// read Player.instance; DontDestroyOnLoad keeps this object across scene loads.
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		GameObject playerRigidObject = GameObject.FindGameObjectWithTag("playerRigidBody");
		_wipController = playerRigidObject.GetComponent<WIPController>();
		_soundStep = playerRigidObject.GetComponent<PlaySoundOnStep>();
		_playerRigidBody = playerRigidObject.GetComponent<Rigidbody>();

		_effectPlane = playerRigidObject.GetComponent<PlayerHealth>().hurtPlane;
	}

	private float targetAlpha;
	private float currentAlpha;
	private float startAlpha;
	private float _fadeTimer;
	public bool doneFade = true;
	private float _fadeTime = 1.0f;

	void Update() {
		if (!doneFade) {
			_fadeTimer += Time.deltaTime;
			if (_fadeTimer > _fadeTime) {
				_fadeTimer = _fadeTime;
				doneFade = true;
			}

			// Alpha moves linearly over _fadeTime seconds: fading from 1 to 0, alpha is 0.75 after
			// 0.25 s, and the clamp above makes the last step land exactly on the target.
			currentAlpha = Mathf.Lerp(startAlpha, targetAlpha, _fadeTimer / _fadeTime);

			// set color with current alpha
			Color newColor = _effectPlane.material.color;
			newColor.a = currentAlpha;
			_effectPlane.material.color = newColor;
		}
	}


	public void StartLevel() {
		EnableMovement();
		OverlayFadeTo(0);
	}

	public void EndLevel() {
		DisableMovement();
	}

	public void DisableMovement() {
		// A kinematic Rigidbody ignores forces, so this freezes the player; PlaySoundOnStep also
		// stays silent while it is set.
		_playerRigidBody.isKinematic = true;
	}

	public void EnableMovement() {
		_playerRigidBody.isKinematic = false;
	}

	public void SetPlayerPosition(Vector3 pos) {
		print("player is now getting set position to " + pos);
		_playerRigidBody.transform.position = pos;
		print("position now is set to " + _playerRigidBody.position);
	}

	public void OverlayFadeTo(float alphaVal) {
		// A fade starts from currentAlpha, the last value written here, not from the material's
		// present alpha.
		startAlpha = currentAlpha;
		targetAlpha = alphaVal;
		doneFade = false;
		_fadeTimer = 0;
	}

	public void ApplyOptions() {
		// walktype stuff
		if (Options.backwards) {
			_wipController.walkType = VRStep.WalkType.ForwardsBackwards;
		} else {
			_wipController.walkType = VRStep.WalkType.ForwardsOnly;
		}

		// step sound stuff
		if (Options.stepSound) {
			_soundStep.shouldPlay = true;
		} else {
			_soundStep.shouldPlay = false;
		}

		StepDetector.instance.stepMinThreshold = Options.sensitivity;

		ExtraInput.useMagnet = Options.magnetEnabled;
		ExtraInput.useTouchpad = Options.daydreamTouchpad;
		ExtraInput.allowHorizontal = Options.joystickHorizontalMovement;

		if (!Options.daydreamTouchpad) {
			_wipController.wipEnabled = true;
		}

		_wipController.vignetteEnabled = Options.vignette;
		
		// fov stuff
		_wipController.vignetteController.FieldOfView = 40;
	}
}
