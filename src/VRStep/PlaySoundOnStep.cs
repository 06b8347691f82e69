/*
 * Plays the sound on each step that StepDetector reports, unless shouldPlay is off or the player's
 * Rigidbody is kinematic, meaning movement is frozen.
 */
using UnityEngine;

namespace VRStep {
	public class PlaySoundOnStep : MonoBehaviour {
		public AudioSource sound;
		public bool shouldPlay = true;

		void Start() {
			StepDetector.instance.OnStepDetected += OnStep;
		}

		void OnStep() {
			if (shouldPlay && !Player.instance._playerRigidBody.isKinematic) {
				sound.Play();
			}
		}
	}
}
