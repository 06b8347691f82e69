using UnityEngine;

namespace VRStep {
	/// <summary>
	/// Detects head-bob steps from the phone's vertical acceleration.
	/// </summary>
	public class StepDetector : MonoBehaviour {
		public static StepDetector instance;
		/// <summary>
		/// In g above the running mean; Options sets 0.1 to 0.7.
		/// </summary>
		public float stepMinThreshold = 0.3f;
		public event System.Action OnStepDetected;

		private float _mean;
		private bool _started;
		private bool _stepping;

		void Awake() {
			instance = this;
		}

		/// <summary>
		/// A step is a reading above the mean by stepMinThreshold; the next one counts only after
		/// the reading has fallen back to the mean.
		/// </summary>
		void Update() {
			float y = Input.acceleration.y;
			// an exponential running mean, so that it follows the phone's slow changes
			_mean = _started ? _mean + (y - _mean) * 0.05f : y;
			_started = true;
			if (!_stepping && y > _mean + stepMinThreshold) {
				_stepping = true;
				if (OnStepDetected != null) {
					OnStepDetected();
				}
			} else if (_stepping && y <= _mean) {
				_stepping = false;
			}
		}
	}
}
