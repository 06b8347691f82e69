/*
 * Plays whole frames of the game through Game and checks the tractor beam's grab, hold and throw,
 * enemies waking, charging, missing and recoiling, and a touch costing the player hp. Spawned
 * reads the Spawner's private spawnedEnemies field by reflection, and MiscTests uses it too, so
 * renaming that field or changing its type breaks both classes. SpawnOne and Grab build a scene
 * and assert along the way, so a failure inside them means the setup itself did not reach the
 * expected state.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ActorTests {
	public static List<EnemyBehavior> Spawned(Spawner spawner) {
		// When the field is not found, GetField returns null and the test fails with a
		// NullReferenceException rather than an assertion message.
		return (List<EnemyBehavior>)typeof(Spawner).GetField("spawnedEnemies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawner);
	}

	/// <summary>
	/// The last level with one enemy spawned, awake, and no swarm attack to come.
	/// </summary>
	static EnemyBehavior SpawnOne() {
		Game.Level(5);
		Game.Run();
		Scenes.spawner.spawnTime = 0.1f;
		Scenes.spawner.maxEnemies = 1;
		Scenes.spawner.swarmAttackDelay = 100;
		// Six frames are 0.12 s, just past the 0.1 s spawn time set above.
		Game.Run(6);
		return Spawned(Scenes.spawner)[0];
	}

	/// <summary>
	/// At checkpoint 3, gaze on the box, press, and pull until it is held.
	/// </summary>
	static GrabableObject Grab() {
		Game.Level(1, 3);
		Game.Run();
		GrabableObject box = Scenes.box;
		Game.Look(box.transform.position);
		Game.Run();
		Assert.Equal(GrabState.Looking, box.state);
		Game.Near(box.stateColors[(int)GrabState.Looking], box.GetComponent<MeshRenderer>().materials[1].color);
		Input.SetMouseButton(0, true);
		Game.Run();
		Assert.Equal(GrabState.Pulling, box.state);
		Game.Run(60);
		Assert.Equal(GrabState.Held, box.state);
		return box;
	}

	[Fact]
	public void TractorBeamPullsHoldsAndThrowsForward() {
		GrabableObject box = Grab();
		Rigidbody rb = box.GetComponent<Rigidbody>();
		Assert.True(rb.isKinematic);
		Assert.False(rb.detectCollisions);
		Game.Run(60);
		Game.Near(Scenes.tractorBeam.heldPosition.position, box.transform.position, 0.1f);
		Input.SetMouseButton(0, false);
		Game.Run(30);
		Assert.False(rb.isKinematic);
		Assert.True(rb.velocity.z > 4, "thrown at " + rb.velocity);
		Assert.True(box.GetComponent<GvrAudioSource>().plays > 0);
	}

	[Fact]
	public void ReleasingWhileLookingDownDropsAtOnce() {
		GrabableObject box = Grab();
		// Pitching the head 60 degrees about x tilts the gaze downwards before the button is
		// released.
		Scenes.head.transform.localRotation = Quaternion.Euler(60, 0, 0);
		Input.SetMouseButton(0, false);
		Game.Run(2);
		Rigidbody rb = box.GetComponent<Rigidbody>();
		Assert.False(rb.isKinematic);
		Assert.Equal(GrabState.None, box.state);
		// The expected speed is dropForce times one 0.02 s frame, compared to one decimal place.
		Assert.Equal(Scenes.tractorBeam.dropForce * Game.Frame, rb.velocity.magnitude, 1);
	}

	[Fact]
	public void ZoneWakesTheEnemiesWhoChargeAndLeavingSendsThemToPatrol() {
		Game.Level();
		Game.Run();
		EnemyBehavior enemy = Scenes.enemies[0];
		Scenes.body.transform.position = new Vector3(78, 1, 10);
		Game.Run(2);
		Assert.True(enemy.playerInZone);
		Assert.Equal(EnemyState.ChargeAttack, enemy.state);
		Game.Near(Color.red, enemy.transform.GetChild(0).GetComponent<MeshRenderer>().materials[1].color);
		Scenes.body.transform.position = new Vector3(0, 1, 0);
		Game.Run(2);
		Assert.False(enemy.playerInZone);
		Assert.Equal(EnemyState.Patrol, enemy.state);
	}

	[Fact]
	public void FarEnemyApproachesThenRepositionsAndHovers() {
		EnemyBehavior enemy = SpawnOne();
		// With shouldAttack off, the enemy must never reach ChargeAttack over the 300 frames, 6 s,
		// that follow.
		enemy.shouldAttack = false;
		var seen = new HashSet<EnemyState>();
		for (int i = 0; i < 300; i++) {
			Game.Run();
			seen.Add(enemy.state);
		}
		// Every state seen must be one of these three; xUnit's Subset takes the allowed superset
		// first.
		Assert.Subset(seen, new HashSet<EnemyState> { EnemyState.MoveTowardsTarget, EnemyState.SwitchPosition, EnemyState.Hover });
		Assert.DoesNotContain(EnemyState.ChargeAttack, seen);
		Assert.True(Scenes.spawner.zone.bounds.Contains(enemy.targetLocation));
	}

	[Fact]
	public void SwoopThatMissesSwingsPastAndRepositions() {
		EnemyBehavior enemy = SpawnOne();
		for (int i = 0; enemy.state != EnemyState.ChargeAttack; i++) {
			Assert.True(i < 200, "no charge");
			Game.Run();
		}
		Game.Run();
		// One frame into the charge, the player steps 8 units along negative x, out of the swoop's
		// path, so the attack that follows misses.
		Scenes.body.transform.position += new Vector3(-8, 0, 0);
		Game.RunSeconds(2.6f);
		Assert.Equal(EnemyState.Attack, enemy.state);
		Game.RunSeconds(1);
		Assert.Equal(EnemyState.Miss, enemy.state);
		Game.RunSeconds(4);
		Assert.False(enemy.shouldAttack);
		Assert.NotEqual(EnemyState.Miss, enemy.state);
	}

	[Fact]
	public void TouchingThePlayerHurtsItAndTheEnemyRecoils() {
		Game.Level();
		Game.Run();
		EnemyBehavior enemy = Scenes.enemies[0];
		// The 0.7 gap on z is below 1, the distance at which the stub's unit boxes stop
		// overlapping when both are at scale 1.
		Scenes.body.transform.position = enemy.transform.position + new Vector3(0, 0, -0.7f);
		Game.Run();
		Assert.Equal(2, Scenes.health.hp);
		Assert.Equal(EnemyState.Hit, enemy.state);
		Game.RunSeconds(1);
		Assert.True(Vector3.Distance(enemy.transform.position, Scenes.body.transform.position) > 2);
	}
}
