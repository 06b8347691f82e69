/*
 * Plays the GvrAudioSource found on this object in Start whenever a collision begins.
 */
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour {
	GvrAudioSource _audioSource;

	void Start() {
		_audioSource = GetComponent<GvrAudioSource>();
	}

	void Update() {

	}

	void OnCollisionEnter(Collision col) {
		_audioSource.Play();
	}
}
