using UnityEngine;

namespace VRStep {
	/// <summary>
	/// The vignette quad in front of the head; its clear opening spans FieldOfView at unit
	/// distance.
	/// </summary>
	public class VignetteController : MonoBehaviour {
		private float _fieldOfView;

		public float FieldOfView {
			get { return _fieldOfView; }
			set {
				_fieldOfView = value;
				float size = 2 * Mathf.Tan(value / 2 * Mathf.Deg2Rad);
				transform.localScale = new Vector3(size, size, transform.localScale.z);
			}
		}
	}
}
