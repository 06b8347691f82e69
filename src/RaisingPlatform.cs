/*
 * Powerable platform that moves in FixedUpdate between its starting local position and a raised
 * point heightChange units along its own forward axis. It uses raiseSpeed going up and lowerSpeed
 * going down. A sound plays while it is more than 0.1 units from its target, and SetNewHeight
 * moves the raised point at runtime.
 */
using UnityEngine;

public class RaisingPlatform : Powerable {
	public float heightChange;
	public float raiseSpeed = 5;
	public float lowerSpeed = 5;
	public Material poweredMat;
	public Material unpoweredMat;

	private float _curSpeed;
	private Vector3 _origPos;
	private Vector3 _raisedPos;
	private Vector3 _targetPos;
	private MeshRenderer _meshRenderer;
	private GvrAudioSource _audio;

	void Start() {
		_origPos = transform.localPosition;
		_meshRenderer = GetComponent<MeshRenderer>();

		_targetPos = _origPos;
		_curSpeed = raiseSpeed;
		_raisedPos = _origPos;
		_raisedPos += transform.localRotation * Vector3.forward * heightChange;

		_audio = GetComponent<GvrAudioSource>();
	}

	void FixedUpdate() {
		// figure out target pos
		if (powered) {
			_targetPos = _raisedPos;
		} else {
			_targetPos = _origPos;
		}

		// move current pos towards targetpos at current velocity
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, _targetPos, _curSpeed * Time.deltaTime);


		// audio
		if (Vector3.Distance(transform.localPosition, _targetPos) > 0.1f) {
			if (!_audio.isPlaying) {
				_audio.Play();
			}
		} else {
			_audio.Stop();
		}
	}

	public bool IsPlatformRaised() {
		if (Vector3.Distance(transform.localPosition, _raisedPos) < 0.01f) {
			return true;
		}
		return false;
	}

	public void SetNewHeight(float newHeight) {
		Vector3 newRaisedPos = _origPos;
		newRaisedPos += transform.localRotation * Vector3.forward * newHeight;

		// Only a platform already heading for the old raised point is retargeted to the new one.
		if (_raisedPos == _targetPos) {
			_targetPos = newRaisedPos;
		}

		_raisedPos = newRaisedPos;
	}

	public override void Power() {
		powered = true;
		_targetPos = _raisedPos;
		_curSpeed = raiseSpeed;
		_meshRenderer.material = poweredMat;
	}

	public override void Unpower() {
		powered = false;
		_curSpeed = lowerSpeed;
		_targetPos = _origPos;
		_meshRenderer.material = unpoweredMat;
	}
}
