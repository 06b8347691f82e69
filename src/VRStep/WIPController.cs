/*
 * Drives the player's rigidbody each physics step from two inputs: a walk timer, which each step
 * from StepDetector refills to stepTime while wipEnabled, and the joystick axis. While the timer
 * is positive it adds 1 to forward; axis.y adds to that and axis.x strafes, along the head's
 * flattened heading, times speed.
 */
using UnityEngine;

namespace VRStep {
	/// <summary>
	/// Walking in place: each detected step keeps the player walking along the head's heading for
	/// stepTime; joystick or touchpad input adds to it.
	/// </summary>
	public class WIPController : MonoBehaviour {
		public WalkType walkType;
		public bool wipEnabled = true;
		public bool vignetteEnabled;
		public VignetteController vignetteController;
		public Transform head;
		public float speed = 3;
		public float stepTime = 0.5f;

		private Rigidbody _rigidbody;
		private float _walkTimer;

		void Start() {
			_rigidbody = GetComponent<Rigidbody>();
			// StepDetector.instance is set in its Awake, which Engine.Step runs before any Start.
			StepDetector.instance.OnStepDetected += OnStep;
		}

		void OnStep() {
			if (wipEnabled) {
				_walkTimer = stepTime;
			}
		}

		void FixedUpdate() {
			_walkTimer -= Time.deltaTime;
			Vector2 axis = ExtraInput.GetJoystickAxis();
			// Timer live and axis.y -0.5 gives 0.5; timer run out gives -0.5, which ForwardsOnly
			// clamps to 0.
			float forwardAmount = (_walkTimer > 0 ? 1 : 0) + axis.y;
			if (walkType == WalkType.ForwardsOnly && forwardAmount < 0) {
				forwardAmount = 0;
			}

			Vector3 forward = head.forward;
			forward.y = 0;
			Vector3 right = head.right;
			right.y = 0;
			Vector3 velocity = (forward.normalized * forwardAmount + right.normalized * axis.x) * speed;
			// Checked before the vertical velocity is copied in, so falling alone never counts as
			// moving or shows the vignette.
			bool moving = !_rigidbody.isKinematic && velocity.sqrMagnitude > 0;
			velocity.y = _rigidbody.velocity.y;
			_rigidbody.velocity = velocity;

			vignetteController.gameObject.SetActive(moving && vignetteEnabled);
		}
	}
}
