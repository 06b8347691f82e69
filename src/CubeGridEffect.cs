/*
 * Animates a cube when the pointer enters it while idle: it takes a random colour from
 * changeColors and follows the curve for its world Y, then eases back toward baseColor.
 */
using UnityEngine;

public class CubeGridEffect : MonoBehaviour {

	public Color baseColor;
	private Color targetColor;
	public Color[] changeColors;
	public AnimationCurve curve;
	bool _activated;
	private Material _thisMaterial;
	private float _animTime;

	void Start() {
		targetColor = baseColor;
		_thisMaterial = GetComponent<MeshRenderer>().material;
	}

	void Update() {
		_thisMaterial.color = Color.Lerp(_thisMaterial.color, targetColor, 0.05f);
		if (_activated) {
			_animTime += Time.deltaTime;
			// The animation ends at the time of the curve's last key, and Y keeps the last
			// evaluated value.
			if (_animTime >= curve.keys[curve.length-1].time) {
				Deactivate();
			}
			else {
				Vector3 newPos = transform.position;
				newPos.y = curve.Evaluate(_animTime);
				transform.position = newPos;
			}
		}
	}

	public void Deactivate() {
		_activated = false;
		targetColor = baseColor;
		_animTime = 0.0f;
	}

	public void Activate() {
		_activated = true;
		targetColor = changeColors[Random.Range(0, changeColors.Length)];
		_animTime = 0.0f;
	}

	public void OnPointerEnter() {
		if (!_activated) {
			Activate();
		}
	}
}
