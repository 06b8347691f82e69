/*
 * Gaze-driven timer slider. It raycasts from the view centre each frame and lets the player drag
 * it along sliderPane while the button is held. On release its distance from rest becomes a
 * countdown, and poweredObjects stay powered until that countdown reaches zero. Until _powered is
 * set, it only fades to unpoweredColor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class PowerSlider : MonoBehaviour {
	public float xDist = 2f;
	public float timeAmount = 5f;
	public Color normalColor;
	public Color highlightColor;
	public Color activeColor;
	public Color unpoweredColor;
	private Color _targetColor;
	public Material mat;
	public GameObject sliderPane;
	private PointerEventData _pointerData;
	private List<RaycastResult> _raycastResults;

	private bool _overSliderPane;
	private bool _overSlider;
	private bool _isDragging;
	private bool _on;
	public bool _powered = false;

	private Vector3 _positionOnPane;

	private float _timer;
	private Vector3 _initialPos;

	public Transform visPaneLeft;
	public Transform visPaneMid;
	public Transform visPaneRight;

	public Powerable[] poweredObjects;

	private GvrAudioSource _audio;

	void Start() {
		mat = GetComponent<MeshRenderer>().material;
		_targetColor = normalColor;

		_pointerData = new PointerEventData(EventSystem.current);
		int width = Screen.width;
		int height = Screen.height;
		if (UnityEngine.XR.XRSettings.enabled) {
			width = UnityEngine.XR.XRSettings.eyeTextureWidth;
			height = UnityEngine.XR.XRSettings.eyeTextureHeight;
		}
		// The ray starts at the centre of the view; with XR enabled, the eye texture size replaces
		// the window size.
		_pointerData.position = new Vector2(0.5f * width, 0.5f * height);
		_raycastResults = new List<RaycastResult>();

		_initialPos = transform.localPosition;

		_audio = GetComponent<GvrAudioSource>();
	}

	void Update() {
		if (!_powered) {
			_targetColor = unpoweredColor;
			mat.color = Color.Lerp(mat.color, _targetColor, 0.1f);
		} else {
			if (_timer > 0) {
				// The countdown pauses while dragging, and PowerAll/UnpowerAll fire only when _on
				// changes, not every frame.
				if (!_isDragging) _timer -= Time.deltaTime;

				if (!_on) {
					_on = true;
					PowerAll();
				}
			} else {
				if (_on) {
					_on = false;
					UnpowerAll();
				}
				_timer = 0;
			}
			

			// Order matters: UpdateInput and UpdateSliderColor read the gaze flags that
			// CastRaysFromVision has just refreshed.
			CastRaysFromVision();
			UpdateInput();
			UpdateSliderColor();
			UpdateSliderPos();
		}
	}

	private void PowerAll() {
		_audio.Play();
		if (poweredObjects != null) {
			foreach(Powerable p in poweredObjects) {
				p.Power();
			}
		}
	}

	private void UnpowerAll() {
		_audio.Play();
		if (poweredObjects != null) {
			foreach (Powerable p in poweredObjects) {
				p.Unpower();
			}
		}
	}

	public void UpdateSliderColor() {
		if (_overSlider && !_isDragging) {
			_targetColor = highlightColor;
		} else if (_overSlider && _isDragging) {
			_targetColor = activeColor;
		} else {
			_targetColor = normalColor;
		}
		mat.color = Color.Lerp(mat.color, _targetColor, 0.1f);
	}

	public void UpdateInput() {
		// Looking off the pane counts as letting go. With xDist 2 and timeAmount 5, a slider
		// released 1 unit from rest gives 0.5, which becomes a 2.5 s countdown.
		if (ExtraInput.ButtonUp() || !_overSliderPane) {
			if (_isDragging) {
				_isDragging = false;
				float curX = Mathf.Abs(transform.localPosition.x - _initialPos.x);
				float maxX = xDist;
				float percent = curX / maxX;

				_timer = percent * timeAmount;
			}
		}

		if (_overSlider && ExtraInput.ButtonDown()) {
			_isDragging = true;
		}
	}

	public void UpdateSliderPos() {
		// move the slider to the location of the cast on the pane, move to the left if the slider is right, etc
		if (_overSliderPane && _isDragging) {
			Vector3 finalPos = transform.localPosition;
			// The gaze hit is converted into the slider's own local space, so its x is how far the
			// slider must shift to sit under the gaze point.
			Vector3 localPosOnPane = transform.InverseTransformPoint(_positionOnPane);
			finalPos.x += localPosOnPane.x;
			transform.localPosition = finalPos;

			ClampX();
		} else {
			float percent = _timer  / timeAmount;
			// Zero time maps to the rest x and timeAmount to xDist below it, so the slider creeps
			// back toward rest as the countdown drops.
			float xPos = _initialPos.x - (percent * xDist);
			Vector3 newPos = transform.localPosition;
			newPos.x = xPos;
			transform.localPosition = newPos;
		}
	}

	public void CastRaysFromVision() {
		// set them to false if the player looks away
		if (EventSystem.current != null) {
			EventSystem.current.RaycastAll(_pointerData, _raycastResults);
		}

		_overSliderPane = false;
		_overSlider = false;

		foreach (RaycastResult result in _raycastResults) {
			if (result.gameObject == gameObject) {
				_overSlider = true;
			} else if (result.gameObject == sliderPane) {
				_overSliderPane = true;
				_positionOnPane = result.worldPosition;
			}
		}
	}

	public void ClampX() {
		Vector3 spos = transform.localPosition;

		// Keeps the slider between its rest x and xDist below it, the range the timer formula
		// expects.
		if (spos.x > _initialPos.x) {
			spos.x = _initialPos.x;
		} else if (spos.x < _initialPos.x - xDist) {
			spos.x = _initialPos.x - xDist;
		}

		transform.localPosition = spos;
	}

	#region pointer shit
	public void OnPointerEnter() {
		_targetColor = highlightColor;
        print("enter");
	}

	public void PointerExit() {
		_targetColor = normalColor;
        print("exit");
    }

	#endregion


}
