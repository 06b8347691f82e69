/*
 * Any collider entering this trigger hides one tutorial text and shows the next, then destroys the
 * trigger so it fires only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialNextTextTrigger : MonoBehaviour {
	public Text disableText;
	public Text enableText;


	void Start() {
		
	}

	void Update() {
		
	}

	void OnTriggerEnter(Collider other) {
		disableText.gameObject.SetActive(false);
		enableText.enabled = true;
		Destroy(gameObject); // bye :3
	}
}
