/*
 * Base for switchable objects: subclasses update powered and react in Power and Unpower.
 */
using UnityEngine;

public abstract class Powerable : MonoBehaviour {
	public bool powered;

	public abstract void Power();

	public abstract void Unpower();
}
