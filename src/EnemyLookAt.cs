/*
 * Turns an enemy toward target: the pupil aims straight at it only within about 28° of forward
 * (dot ≥ 0.88), and the body rotates 10% per frame toward it beyond about 11° (dot ≤ 0.98).
 */
using UnityEngine;

public class EnemyLookAt : MonoBehaviour {
	public Transform target;
	public Transform pupilRotationObject;
	public float angle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null && pupilRotationObject != null) {
			Vector3 dir = target.position - transform.position;
			dir.Normalize();

			angle = Vector3.Dot(dir, transform.forward);
			if(angle <= 1.0f && angle >= 0.88) {
				pupilRotationObject.LookAt(target);
			}
			if(angle <= 0.98) {
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir, Vector3.up), 0.1f);
			}
		}
	}
}
