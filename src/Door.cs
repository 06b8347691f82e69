/*
 * Drives a door that the DoorSlider opens through OpenDoor. While powered, and doorDelay seconds
 * after that call, it hides its first two children, disables its collider and eases its scale to
 * openScale in X and Y. Power and Unpower tint the door, tell the slider whether it may respond,
 * and swap each line renderer between the powered and unpowered frame or line material.
 */
using UnityEngine;

public class Door : Powerable {                     // door indicates powered state by frame and line color
	public bool activated, open;
	public float openScale = 5.1f, _doorTimer, doorDelay = 0.3f;
	Vector3 _targetScale;
	public Collider doorCollider;
	public Material framePowered, frameUnpowered, lineUnpowered, linePowered;
	public Color doorPowered, doorUnpowered;
	MeshRenderer _meshRenderer;
	public MeshRenderer[] lineMaterials;
	public DoorSlider slider;
	public OcclusionPortal portal;
	private GvrAudioSource _audio;

	void Start() {
		_meshRenderer = GetComponent<MeshRenderer>();
		if (powered) {
			Power();
		}
		else {
			Unpower();
		}
		_audio = GetComponent<GvrAudioSource>();
		doorCollider = GetComponent<MeshCollider>();
	}

	// Update is called once per frame
	void Update () {
		if (powered) {
			UpdatePowered();
		}
	}

	public void UpdatePowered() {
		// OpenDoor resets _doorTimer to zero, so the children hide and the collider turns off
		// doorDelay seconds (0.3 by default) after that call.
		if (_doorTimer < doorDelay) { // delay for slider to be pulled
			_doorTimer += Time.deltaTime;
		}
		else {
			if (activated) { // activate by opening slider
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetChild(1).gameObject.SetActive(false);
				open = true;
				doorCollider.enabled = false;
			}
		}

		if (open) {
			_targetScale.x = openScale;
			_targetScale.y = openScale;
			_targetScale.z = 1.0f;
		}
		else {
			_targetScale.x = 1.0f;
			_targetScale.y = 1.0f;
			_targetScale.z = 1.0f;
		}

		// A factor of 10 × deltaTime closes about a sixth of the gap each frame at 60 fps.
		transform.localScale = Vector3.Lerp(transform.localScale, _targetScale, 10.0f * Time.deltaTime);
	}

	public void OpenDoor() {
		_doorTimer = 0.0f;
		activated = true;
		if (portal != null) {
			portal.open = true;
		}
		// play door sound
		_audio.Play();
	}

	public override void Power() {
		powered = true;
		_meshRenderer.material.color = doorPowered;
		slider._powered = true;
		foreach(MeshRenderer mr in lineMaterials) {
			// A renderer counts as frame if it currently uses either frame material; every other
			// renderer is treated as a line.
			if(mr.sharedMaterial == frameUnpowered || mr.sharedMaterial == framePowered) {
				mr.material = framePowered;
			} else {
				mr.material = linePowered;
			}
		}
	}

	public override void Unpower() {
		powered = false;
		_meshRenderer.material.color = doorUnpowered;
		slider._powered = false;
		foreach (MeshRenderer mr in lineMaterials) {
			if (mr.sharedMaterial == frameUnpowered || mr.sharedMaterial == framePowered) {
				mr.material = frameUnpowered;
			} else {
				mr.material = lineUnpowered;
			}
		}
	}
}
