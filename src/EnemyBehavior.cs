/*
 * Runs a flying enemy as a state machine: Start maps each EnemyState value to a method in actions,
 * and Update calls the current one every frame. SwitchState zeroes stateTimer and sets a flag so
 * that frame adds no time, which lets every state treat stateTimer == 0 as its first frame for
 * one-time setup such as sounds and choosing targetLocation. Thinking picks between approaching,
 * charging a swoop or moving to a new spot around the target; a swoop ends in Miss, and touching
 * the player hurts it and starts Hit. A collision with the box tag destroys the enemy.
 */
using UnityEngine;

public class EnemyBehavior : MonoBehaviour {
	public float minHeight = 1.0f, maxHeight = 3.0f;
	public float distance = 4.0f;

	public float approachSpeed = 5.0f, swoopSpeed = 10.0f, recoilSpeed = 15.0f, changeDist = 3.0f,
					chargeTime = 2.5f;
	public bool playerInZone, shouldAttack = true;
	
	public Transform target;
	public Vector3 targetLocation;
	private Vector3 savedLocation, lastPos;
	public Collider zone;

	public float stateTimer = 0.0f;
	public float switchTime = 1.0f;
	public Spawner spawnerRef;

	public AudioSource audioSource;
	public AudioClip moveSound, chargeSound, swoopSound, hitSound, explodeSound;
	public EnemyState state;
	public delegate void UpdateAction();
	public UpdateAction[] actions;

	private bool switchedState;
	private Material eyeMat;

	// Use this for initialization
	void Start () {
		//---------------CREATE ACTIONS LIST------------------
		actions = new UpdateAction[9];
		actions[(int)EnemyState.Thinking] = Thinking;
		actions[(int)EnemyState.Patrol] = Patrol;
		actions[(int)EnemyState.MoveTowardsTarget] = MoveTowardsTarget;
		actions[(int)EnemyState.Hover] = Hover;
		actions[(int)EnemyState.SwitchPosition] = SwitchPosition;
		actions[(int)EnemyState.ChargeAttack] = ChargeAttack;
		actions[(int)EnemyState.Attack] = Attack;
		actions[(int)EnemyState.Miss] = Miss;
		actions[(int)EnemyState.Hit] = Hit;

		eyeMat = transform.GetChild(0).GetComponent<MeshRenderer>().materials[1];
	}

	// Update is called once per frame
	void Update () {
		// Zone membership is checked each frame: outside forces Patrol, and only Patrol turns into
		// Thinking on re-entry, so other states keep running.
		if (playerInZone == false) {
			state = EnemyState.Patrol;
		}
		else if (state == EnemyState.Patrol && playerInZone == true) {
			state = EnemyState.Thinking;
		}


		actions[(int)state].Invoke();
		if(switchedState == false) {
			stateTimer += Time.deltaTime;
		}
		else {
			switchedState = false;
		}
	}

	private void Thinking() {

		//-------------50/50 CHANCE TO ATTACK-----------------
		if (spawnerRef == null && Random.Range(0, 2) != 0) {
			shouldAttack = true;
		}

		if (Vector3.Distance(transform.position, target.transform.position) <= distance) {
			if (shouldAttack == true) {
				SwitchState(EnemyState.ChargeAttack);
			}
			else {
				SwitchState(EnemyState.SwitchPosition);
			}
		}
		else {
			SwitchState(EnemyState.MoveTowardsTarget);
		}
	}

	private void Patrol() {
	}

	private void MoveTowardsTarget() {
		//-------------MOVE TOWARDS PLAYER-----------------
		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, approachSpeed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target.transform.position) <= distance) {
			SwitchState(EnemyState.Thinking);
		}
	}

	private void Hover() {

		//-------------HOVER AROUND WHILE WAITING-----------------
		if(stateTimer >= switchTime) {
			SwitchState(EnemyState.Thinking);
		}
	}

	private void SwitchPosition() {
		if (stateTimer == 0.0f) {
			lastPos = targetLocation;
			targetLocation = GetPotentialNewPosition();
			audioSource.PlayOneShot(moveSound);
		}
		//-------------FIND NEW POINT PROPORTIONAL TO PLAYER--------------
		transform.position = Vector3.Lerp(transform.position, targetLocation, 0.1f);
		// The fixed 0.1 factor closes 10% of the remaining gap per frame; from 5 units away it
		// takes about 22 frames to come within 0.5.
		if (Vector3.Distance(transform.position, targetLocation) < 0.5f) {
			SwitchState(EnemyState.Hover);
		}
	}

	private void ChargeAttack() {
		//-------------CHOOSE AREA TO ATTACK---------------
		eyeMat.SetColor("_Color", Color.red);

		// The target's position is locked at the start of the charge, so the swoop aims where the
		// player was then.
		if (stateTimer == 0.0f) {
			audioSource.PlayOneShot(chargeSound);
			targetLocation = target.transform.position;
			savedLocation = transform.position;
		}
		if (stateTimer >= chargeTime) {
			SwitchState(EnemyState.Attack);
		}
	}

	private void Attack() {
		if(stateTimer == 0.0f) {
			audioSource.PlayOneShot(swoopSound);
		}
		Vector3 pos = Vector3.MoveTowards(transform.position, targetLocation, swoopSpeed * Time.deltaTime);
		// While above the target the swoop also drops 3 units per second, curving it downward.
		if(pos.y > target.transform.position.y) {
			pos.y -= (3.0f * Time.deltaTime);
		}
		transform.position = pos;
		if(stateTimer > 3.0f || Vector3.Distance(transform.position, targetLocation) <= 0.1f) {
			SwitchState(EnemyState.Miss);
		}
	}

	private void Miss() {
		//------------IF MISSES STUN-------------
		Vector3 missDir;

		if (stateTimer == 0.0f) {
			// The miss keeps the swoop's horizontal direction but flips its vertical one: a dive
			// from (0,3,0) to (4,1,0) that ends at (4,1,0) carries on toward (8,3,0).
			missDir = targetLocation - savedLocation;
			missDir.y *= -1.0f;
			savedLocation = targetLocation;
			targetLocation = transform.position + missDir;
		}


		Vector3 pos = Vector3.MoveTowards(transform.position, targetLocation, swoopSpeed * Time.deltaTime);
		transform.position = pos;
		eyeMat.SetColor("_Color", Color.white);
		if (stateTimer >= chargeTime && Vector3.Distance(transform.position, targetLocation) <= 0.1f) {
			SwitchState(EnemyState.SwitchPosition);
			shouldAttack = false;
		}
	}

	private void Hit() {
		//------------IF HIT BY PROJECTILE-------------
		if (stateTimer == 0.0f) {
			audioSource.PlayOneShot(hitSound);
			// Recoils straight away from the target by half of distance, 2 units with the default
			// 4.
			Vector3 dir = (transform.position - target.transform.position).normalized;
			targetLocation = transform.position + (dir * distance / 2);
		}

		Vector3 pos = Vector3.MoveTowards(transform.position, targetLocation, recoilSpeed * Time.deltaTime);
		transform.position = pos;
		if(stateTimer > chargeTime) {
			SwitchState(EnemyState.SwitchPosition);
			eyeMat.SetColor("_Color", Color.white);
			shouldAttack = false;
		}
	}

	private Vector3 GetPotentialNewPosition() {
		Vector3 targetPos = new Vector3();

		bool valid = false;

		// Each try picks a random horizontal direction at distance from the target, raised by a
		// height in [minHeight, maxHeight]; tries is checked after incrementing, so the 21st
		// sample is replaced by lastPos and the loop always ends.
		int tries = 0;
		int maxTries = 20;
		while(valid == false) {
			float height = Random.Range(minHeight, maxHeight);
			float x = Random.Range(-1.0f, 1.0f);
			float z = Random.Range(-1.0f, 1.0f);

			Vector3 dir = target.transform.position;
			dir.y += height;
			Vector3 newPoint = new Vector3(x, 0, z);
			// If x and z both come out 0, normalizing gives a zero vector and the point sits
			// straight above the target.
			newPoint = newPoint.normalized;
			targetPos = dir + (newPoint * distance);

			valid = IsValidPosition(targetPos);
			tries++;
			if(tries > maxTries) {
				valid = true;
				targetPos = lastPos;
			}
		}
		return targetPos;
	}

	private bool IsValidPosition(Vector3 pos) {
		//-------------DON't CHOOSE CLOSE POINT----------------
		bool notCloseToLast = (Vector3.Distance(pos, lastPos) > changeDist);
		if (zone != null) {
			//-------------CHOOSE WITHIN BOUNDS----------------
			bool withinRange = (zone.bounds.Contains(pos));
			return (notCloseToLast && withinRange);
		}
		return notCloseToLast;
	}

	private void OnCollisionEnter(Collision collision) {
		if (collision.collider.tag == "box") {
			if(spawnerRef != null) {
				spawnerRef.EnemyDied(this);
			}
			Destroy(this.gameObject);
		}
		else if (collision.collider.tag == "playerRigidBody") {
			// The collider tagged playerRigidBody must carry a PlayerHealth component.
			collision.collider.GetComponent<PlayerHealth>().Hurt(1);
			SwitchState(EnemyState.Hit);
		}
	}

	private void SwitchState(EnemyState newState) {
		stateTimer = 0.0f;
		state = newState;
		switchedState = true;
	}
}
