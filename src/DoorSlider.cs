/*
 * Runs a gaze-driven slider that unlocks a Door. While powered, locked and visible, each frame it
 * raycasts from the screen centre, updates dragging from ExtraInput button events, tints itself,
 * and moves along local X to follow where the gaze hits sliderPane. Dragging it more than xDist
 * left of its start unlocks it; the panes and slider then ease toward the centre and call
 * door.OpenDoor once they meet. Door sets _powered through its Power and Unpower.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DoorSlider : MonoBehaviour {
	public Color normalColor, highlightColor, activeColor, unpoweredColor;
	Color _targetColor;
	public Material mat;
	public GameObject sliderPane;
	private PointerEventData _pointerData;
	private List<RaycastResult> _raycastResults;
	public bool _overSliderPane, _overSlider, _isDragging, _done, _powered;
	Vector3 _positionOnPane;
	public float xDist = 2;
	public float animSpeed = 5;
	Vector3 _initialPos;
	public Transform visPaneLeft, visPaneMid, visPaneRight;
	public Door door;
	private bool _locked = true;
	private GvrAudioSource _audio;
	private MeshRenderer _renderer;

	// Use this for initialization
	void Start () {
		_renderer = GetComponent<MeshRenderer>();
		mat = _renderer.material;
		_targetColor = normalColor;
		// The pointer stays at the centre of the screen or eye texture, so the raycast follows the
		// view; a 1920×1080 screen gives (960, 540).
		_pointerData = new PointerEventData(EventSystem.current);
		int x = Screen.width;
		int y = Screen.height;
		if (UnityEngine.XR.XRSettings.enabled) {
			x = UnityEngine.XR.XRSettings.eyeTextureWidth;
			y = UnityEngine.XR.XRSettings.eyeTextureHeight;
		}
		_pointerData.position = new Vector2(0.5f * x, 0.5f * y);

		_raycastResults = new List<RaycastResult>();
		_initialPos = transform.localPosition;
		_audio = GetComponent<GvrAudioSource>();
	}

	// Update is called once per frame
	void Update() {
		if (!_powered) {
			_targetColor = unpoweredColor;
			mat.color = Color.Lerp(mat.color, _targetColor, 0.1f);
		}
		else {
			if (_locked) {
				if (_renderer.isVisible) {
					CastRaysFromVision();
					UpdateInput();
					UpdateSliderColor();
					UpdateSliderPos();
				}
			}
			else {
				// Both side panes and the slider ease toward local X = Y = 0 at the left pane's Z,
				// closing animSpeed × deltaTime of the gap per frame (5 × 1/60, about 8%), while
				// the slider keeps its own Z.
				Transform left = visPaneLeft, right = visPaneRight;
				float savedZ = transform.localPosition.z;
				float targetZ = left.transform.localPosition.z;
				Vector3 targetPos = Vector3.zero;
				targetPos.z = targetZ;
				float t = animSpeed * Time.deltaTime;
				left.transform.localPosition = Vector3.Lerp(left.transform.localPosition, targetPos, t);
				right.transform.localPosition = Vector3.Lerp(right.transform.localPosition, targetPos, t);
				Vector3 newSliderPos = Vector3.Lerp(transform.localPosition, targetPos, t);
				newSliderPos.z = savedZ;
				transform.localPosition = newSliderPos;
				Vector3 largePane = new Vector3(0.0f, 1.0f, 1.0f);
				visPaneMid.localScale = Vector3.Lerp(visPaneMid.localScale, largePane, t);
				Vector3 compareZPos = transform.localPosition;
				compareZPos.z = targetZ;
				// Distance is compared with Z set to the target's so that only X and Y count; _done
				// ensures OpenDoor is called once.
				if (Vector3.Distance(compareZPos, targetPos) <= 0.05 && _done == false) {
					door.OpenDoor();
					_done = true;
				}
			}
		}
	}

	public void UpdateSliderColor() {
		if (_overSlider && !_isDragging) {
			_targetColor = highlightColor;
		}
		else if (_overSlider && _isDragging) {
			_targetColor = activeColor;
		}
		else {
			_targetColor = normalColor;
		}
		mat.color = Color.Lerp(mat.color, _targetColor, 0.1f);
	}

	public void UpdateInput() {
		// Releasing the button or looking off the pane ends a drag, and a drag starts only on a
		// press while looking at the slider itself.
		if (ExtraInput.ButtonUp() || !_overSliderPane) {
			_isDragging = false;
		}

		if (_overSlider && ExtraInput.ButtonDown()) {
			_isDragging = true;
		}
	}

	public void UpdateSliderPos() {
		if (_overSliderPane && _isDragging) {

			Vector3 newPos = transform.localPosition;

			// The gaze hit point is expressed in the slider's own space, and its x is added to the
			// slider's local x so the slider jumps under the gaze point.
			Vector3 localPosOnPane = transform.InverseTransformPoint(_positionOnPane);
			newPos.x += localPosOnPane.x;
			transform.localPosition = newPos;

			// With start x 0 and xDist 2, reaching x −2.1 unlocks the slider and plays its sound;
			// ClampX then pins it to −2.
			if (transform.localPosition.x < _initialPos.x - xDist) {
				_locked = false;
				_audio.Play();
			}

			ClampX();
		}
		else {
			// Without a drag the slider springs back toward its start at 20 × deltaTime, so a
			// partial pull is lost.
			transform.localPosition = Vector3.Lerp(transform.localPosition, _initialPos, 20.0f * Time.deltaTime);
		}
	}

	public void CastRaysFromVision() {
		if (EventSystem.current != null) {
			EventSystem.current.RaycastAll(_pointerData, _raycastResults);
		}
		_overSliderPane = false; _overSlider = false;
		foreach (RaycastResult result in _raycastResults) {
			if (result.gameObject == gameObject) {
				_overSlider = true;
			}
			else if (result.gameObject == sliderPane) {
				_overSliderPane = true;
				_positionOnPane = result.worldPosition;
			}
		}
	}

	public void ClampX() {
		Vector3 newPos = transform.localPosition;
		if (newPos.x > _initialPos.x) {
			newPos.x = _initialPos.x;
		}
		else if (newPos.x < _initialPos.x - xDist) {
			newPos.x = _initialPos.x - xDist;
		}
		transform.localPosition = newPos;
	}

	public void OnPointerEnter() {
		_targetColor = highlightColor;
		print("enter");
	}

	public void PointerExit() {
		_targetColor = normalColor;
		print("exit");
	}
}
