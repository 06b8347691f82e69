// Stand-in for the Cardboard magnet parser: reads the magnetometer and tells when the magnet is
// pulled down and released.
using UnityEngine;

public class ParsedMagnetData {
	/// <summary>
	/// Microtesla above the resting level that count as the magnet pulled down.
	/// </summary>
	private const float Margin = 50;
	private float _rest = -1;
	private bool _down, _up;

	/// <summary>
	/// The resting level follows the field slowly while the magnet is not down.
	/// </summary>
	public void Update() {
		float m = Input.compass.rawVector.magnitude;
		if (_rest < 0) {
			_rest = m;
		}
		bool wasDown = _down;
		_down = m > _rest + Margin;
		_up = wasDown && !_down;
		if (!_down) {
			_rest = Mathf.Lerp(_rest, m, 0.1f);
		}
	}

	public bool IsDown() {
		return _down;
	}

	public bool IsUp() {
		return _up;
	}
}
