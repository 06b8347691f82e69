using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns enemies at random child points and periodically sends one to attack.
/// </summary>
public class Spawner : MonoBehaviour {
	public GameObject enemyPrefab;
	public Transform target;
	public Collider zone;
	public int maxEnemies = 6;
	public int enemyCount;
	public int killedEnemies;

	public float spawnTimer;
	public float spawnTime = 7f;

	public float swarmAttackTimer;
	public float swarmAttackDelay = 3f;

	private List<EnemyBehavior> spawnedEnemies;

	void Start() {
		spawnedEnemies = new List<EnemyBehavior>();
	}

	void Update() {
		spawnTimer += Time.deltaTime;
		// The timer resets even when the enemy cap stops a spawn.
		if (spawnTimer > spawnTime) {
			if (enemyCount < maxEnemies) {
				SpawnRandom();
				enemyCount++;
			}

			spawnTimer = 0;
		}

		swarmAttackTimer += Time.deltaTime;
		if (swarmAttackTimer >= swarmAttackDelay) {
			SetAttack();
			swarmAttackTimer = 0;
		}
	}

	private void SetAttack() {
		// iterate through all children and add only those in hover state to a list
		// pick one from list and set that one to attack
		List<EnemyBehavior> e = new List<EnemyBehavior>();
		foreach (EnemyBehavior child in spawnedEnemies) {
			// Only hovering or repositioning enemies are chosen, so an attacking enemy isn't
			// picked twice.
			if (child.state == EnemyState.Hover || child.state == EnemyState.SwitchPosition) {
				e.Add(child);
			}
		}

		if (e.Count != 0) {
			// Random.Range with ints excludes the upper bound, so the index is valid.
			e[Random.Range(0, e.Count)].shouldAttack = true;
		}
	}

	private void SpawnRandom() {
		// Requires at least one child spawn point.
		int ind = Random.Range(0, transform.childCount);
		Vector3 pos = transform.GetChild(ind).position;

		SpawnAt(pos);
	}

	private void SpawnAt(Vector3 pos) {
		GameObject go = Instantiate(enemyPrefab);
		EnemyBehavior eb = go.GetComponent<EnemyBehavior>();
		eb.target = target;
		eb.zone = zone;
		eb.transform.position = pos;
		eb.spawnerRef = this;
		EnemyLookAt el = go.GetComponent<EnemyLookAt>();
		el.target = target;

		spawnedEnemies.Add(eb);
	}

	/// <summary>
	/// Enemies call this to free a slot and increase the difficulty.
	/// </summary>
	public void EnemyDied(EnemyBehavior enemyRef) {
		enemyCount--;
		killedEnemies++;

		spawnedEnemies.Remove(enemyRef);

		UpdateDifficulty();
	}

	private void UpdateDifficulty() {
		// At 5, 10 and 20 kills the spawn time drops by 1 s each, so the default 7 s becomes 4 s
		// by 20 kills.
		if (killedEnemies == 5) {
			// speed up spawn
			spawnTime -= 1;
		} else if (killedEnemies == 10) {
			// speed up spawn
			// increase enemy count
			spawnTime -= 1;
			maxEnemies += 1;
		} else if (killedEnemies == 20) {
			// speed up spawn
			// speed up attack freq
			// add one more enemy due to attack freq
			spawnTime -= 1;
			maxEnemies += 1;
			swarmAttackDelay -= 1;
		} else if (killedEnemies % 10 == 0) {
			// speed up attack time, down to one attack a second
			// increase enemy count
			if (swarmAttackDelay > 1) {
				swarmAttackDelay -= 1;
			}
			maxEnemies += 1;
		}
	}
}
