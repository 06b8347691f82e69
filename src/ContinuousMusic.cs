using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Only one instance survives scene loads; later copies destroy themselves in Awake, so the music
/// keeps playing without restarting.
/// </summary>
public class ContinuousMusic : MonoBehaviour {
	private static ContinuousMusic instance = null;
	public AudioSource audioSource;

	// Game instance Singleton
	public static ContinuousMusic Instance {
		get {
			return instance;
		}
	}

	// Use this for initialization
	void Awake() {
		// if another instance already exists, discard this one
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
		audioSource = GetComponent<AudioSource>();
	} // Awake

	/// <summary>
	/// Static helpers do nothing when no instance exists yet.
	/// </summary>
	public static void PauseMusic() {
		if(instance != null) {
			instance.audioSource.Pause();
		}
	}
	public static void UnpauseMusic() {
		if (instance != null) {
			instance.audioSource.UnPause();
		}
	}
}
