/*
 * Toggle flips which of two credit texts is enabled; showFirst records which one is showing, so it
 * has to match the texts' starting state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapCredits : MonoBehaviour {
	public Text credits1;
	public Text credits2;

	public bool showFirst = true;

	void Start() {
		
	}

	void Update() {
		
	}

	public void Toggle() {
		if (showFirst) {
			credits1.enabled = false;
			credits2.enabled = true;
			showFirst = false;
		} else {
			credits1.enabled = true;
			credits2.enabled = false;
			showFirst = true;
		}
	}
}
