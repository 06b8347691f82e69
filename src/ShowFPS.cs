/*
 * Writes the Oculus runtime's reported app frame rate into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
	private Text text;

	void Start()
	{
		text = GetComponent<Text>();
	}

	void Update()
	{
		text.text = ""+OVRPlugin.GetAppFramerate();
	}
}
