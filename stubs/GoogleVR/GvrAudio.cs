// Stand-in for the Google VR SDK's spatial audio source: plays nothing, keeps what was asked.
using UnityEngine;

public class GvrAudioSource : MonoBehaviour {
	public bool isPlaying;
	public int plays;

	public void Play() {
		isPlaying = true;
		plays++;
	}

	public void Stop() {
		isPlaying = false;
	}

	public void PlayOneShot(AudioClip clip) {
		plays++;
	}
}
