/*
 * A trigger volume that sets playerInZone on every listed enemy when a collider tagged
 * playerRigidBody enters and clears it on exit; EnemyBehavior reads that flag each frame.
 */
using UnityEngine;

public class EnemyZone : MonoBehaviour {
	public EnemyBehavior[] enemies;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "playerRigidBody") {
			if (enemies != null && enemies.Length > 0) {
				foreach (EnemyBehavior enemy in enemies) {
					enemy.playerInZone = true;
				}
			}
		}
	}

	private void OnTriggerExit(Collider c) {
		if (c.gameObject.tag == "playerRigidBody") {
			if (enemies != null && enemies.Length > 0) {
				foreach (EnemyBehavior enemy in enemies) {
					enemy.playerInZone = false;
				}
			}
		}
	}
}
