/*
 * Checks the remaining game scripts, each in a booted game run frame by frame. These are the level
 * 5 spawner and its difficulty steps, player health, the lasting music, the menu's cube grid and
 * credits, and the tutorial trigger. The box reset and its sound, the frame counter, screenshots,
 * input logging, a follower transform and the RandomItem extension are checked too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests {
	[Fact]
	public void SpawnerSpawnsAtItsPointsUpToTheCapSendsOneToAttackAndCountsAKill() {
		Game.Level(5);
		Game.Run();
		Spawner spawner = Scenes.spawner;
		spawner.spawnTime = 0.5f;
		// A spawn every 0.5 s, 25 frames, with a cap of 2; the loop allows 100 frames for both.
		spawner.maxEnemies = 2;
		List<EnemyBehavior> spawned = ActorTests.Spawned(spawner);
		for (int i = 0; spawned.Count < 2; i++) {
			Assert.True(i < 100, "too few spawned");
			int count = spawned.Count;
			Game.Run();
			if (spawned.Count > count) {
				// where it was spawned, and left to the spawner to send to attack
				EnemyBehavior e = spawned[count];
				Assert.Same(e.GetComponent<AudioSource>(), e.audioSource);
				Assert.Same(spawner, e.spawnerRef);
				// Each spawn point lies 3 units from the spawner along x, on either side.
				Assert.Equal(3, Math.Abs(e.transform.position.x - spawner.transform.position.x), 3);
				e.shouldAttack = false;
			}
		}
		Game.RunSeconds(1);
		Assert.Equal(2, spawned.Count);
		Assert.Equal(2, spawner.enemyCount);

		for (int i = 0; !spawned.Exists(e => e.state == EnemyState.ChargeAttack || e.state == EnemyState.Attack); i++) {
			Assert.True(i < 300, "none sent to attack");
			Game.Run();
		}
		// A spawn time of 100 s keeps new enemies out while the kill is counted, so live plus
		// killed must still be 2.
		spawner.spawnTime = 100;
		EnemyBehavior hit = spawned[0];
		// Moving the box onto the enemy kills it; the == null check relies on Unity's overload,
		// which is true for a destroyed object.
		Scenes.box.transform.position = hit.transform.position;
		Game.Run(2);
		Assert.True(hit == null);
		// the other may stand close enough to go with it
		Assert.True(spawner.killedEnemies > 0);
		Assert.Equal(2, spawner.enemyCount + spawner.killedEnemies);
	}

	[Fact]
	public void KillsRaiseTheDifficultyInSteps() {
		Game.Level(5);
		Game.Run();
		Spawner spawner = Scenes.spawner;
		// Each entry maps a kill count to the expected spawnTime, maxEnemies and swarmAttackDelay
		// after that many EnemyDied calls.
		var kills = new Dictionary<int, (float, int, float)> {
			{ 5, (6, 6, 3) }, { 10, (5, 7, 3) }, { 20, (4, 8, 2) }, { 30, (4, 9, 1) }
		};
		for (int i = 1; i <= 30; i++) {
			spawner.EnemyDied(null);
			if (kills.TryGetValue(i, out var expected)) {
				Assert.Equal(expected, (spawner.spawnTime, spawner.maxEnemies, spawner.swarmAttackDelay));
			}
		}
	}

	[Fact]
	public void HurtTakesHpShowsRedIgnoresHitsWithinInvulnTimeAndEndsInSceneZero() {
		Game.Level();
		Game.Run();
		PlayerHealth health = Scenes.health;
		health.Hurt(1);
		health.Hurt(1);
		// The second hurt, in the same frame, falls inside the invulnerability time and is
		// ignored.
		Assert.Equal(2, health.hp);
		Game.Near(new Color(1, 0, 0), health.hurtPlane.material.color);
		Assert.Equal(0.6f, health.hurtPlane.material.color.a, 3);
		Game.RunSeconds(0.3f);
		health.Hurt(1);
		Assert.Equal(2, health.hp);
		// Hurts at 0, 0.3, 0.9 and 1.5 s take hp from 3 to 2, ignore one, then reach 1 and 0, so
		// the window is over 0.3 s and at most 0.6 s.
		Game.RunSeconds(0.6f);
		health.Hurt(1);
		Game.RunSeconds(0.6f);
		health.Hurt(1);
		Assert.Equal(0, health.hp);
		Game.Run();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MusicKeepsOneInstanceAcrossLoadsAndPauses() {
		Game.Boot();
		ContinuousMusic music = ContinuousMusic.Instance;
		AudioSource source = Scenes.music;
		Application.LoadLevel(0);
		Game.Run(2);
		Assert.Same(music, ContinuousMusic.Instance);
		Assert.True(music != null && Scenes.music == null);
		ContinuousMusic.PauseMusic();
		Assert.False(source.isPlaying);
		ContinuousMusic.PauseMusic();
		// Pausing twice and unpausing once plays again, so pauses do not stack.
		ContinuousMusic.UnpauseMusic();
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void CubeGridLaysTilesAndAGazedTileBouncesAndChangesColour() {
		Game.Boot();
		Game.Run();
		CubeGrid grid = Scenes.cubeGrid;
		Assert.Equal(9, grid.transform.childCount);
		Game.Near(new Vector3(1.5f, 0, 3), grid.transform.GetChild(5).localPosition);
		Transform tile = grid.transform.GetChild(0);
		CubeGridEffect effect = tile.GetComponent<CubeGridEffect>();
		Material mat = tile.GetComponent<MeshRenderer>().material;
		Game.Look(tile.position);
		Game.Run();
		// After the gaze frame and 12 more frames, 0.24 s, the tile is 0.5 up to one decimal
		// place, and its colour is near one of changeColors.
		Game.RunSeconds(0.24f);
		Assert.Equal(0.5f, tile.position.y, 1);
		Assert.Contains(effect.changeColors, c => Math.Abs(c.r - mat.color.r) + Math.Abs(c.g - mat.color.g) + Math.Abs(c.b - mat.color.b) < 0.9f);
		Game.Look(tile.position + new Vector3(20, 0, 0));
		Game.RunSeconds(3);
		Assert.Equal(0, tile.position.y, 1);
		Game.Near(effect.baseColor, mat.color);
	}

	[Fact]
	public void CreditsAlternate() {
		Game.Boot();
		SwapCredits credits = Scenes.credits;
		credits.Toggle();
		Assert.False(credits.credits1.enabled);
		Assert.True(credits.credits2.enabled);
		credits.Toggle();
		Assert.True(credits.credits1.enabled);
		Assert.False(credits.credits2.enabled);
	}

	[Fact]
	public void TutorialTriggerSwapsTheTextsOnceAndGoes() {
		Game.Level();
		Game.Run();
		TutorialNextTextTrigger tutorial = Scenes.tutorial;
		Text first = tutorial.disableText, second = tutorial.enableText;
		Scenes.body.transform.position = tutorial.transform.position;
		Game.Run();
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.enabled);
		Assert.True(tutorial == null);
	}

	[Fact]
	public void FallenBoxReturnsToItsStartPoseAtRest() {
		Game.Level();
		Game.Run();
		Transform box = Scenes.box.transform;
		Vector3 start = box.position;
		Rigidbody rb = box.GetComponent<Rigidbody>();
		box.position = new Vector3(1, -10.5f, 2);
		box.rotation = Quaternion.Euler(0, 90, 0);
		rb.velocity = new Vector3(0, -20, 0);
		rb.angularVelocity = new Vector3(1, 0, 0);
		// One frame at y -10.5 puts the box back at its start position, facing +z, with both
		// velocities zeroed.
		Game.Run();
		Game.Near(start, box.position);
		Game.Near(Vector3.forward, box.forward);
		Assert.Equal(Vector3.zero, rb.velocity);
		Assert.Equal(Vector3.zero, rb.angularVelocity);
	}

	[Fact]
	public void BoxPlaysItsSoundOnEachCollision() {
		Game.Level();
		Game.Run();
		GvrAudioSource audio = Scenes.box.GetComponent<GvrAudioSource>();
		Scenes.body.transform.position = Scenes.box.transform.position;
		Game.Run(3);
		int plays = audio.plays;
		Assert.True(audio.isPlaying && plays > 0);
		Scenes.body.transform.position = new Vector3(0, 1, 0);
		// One frame apart ends the contact, so touching again is a new enter in the stub's physics
		// and plays the sound as often again.
		Game.Run();
		Scenes.body.transform.position = Scenes.box.transform.position;
		Game.Run();
		Assert.Equal(2 * plays, audio.plays);
	}

	[Fact]
	public void FpsShowsTheOculusFrameRate() {
		Game.Level();
		Game.Run(2);
		Assert.Equal("50", Scenes.fps.GetComponent<Text>().text);
	}

	[Fact]
	public void SPressSavesNumberedScreenshots() {
		Game.Level();
		Game.Run();
		string path = "C:\\Users\\devuser\\Documents\\Github\\VRPuzzle\\Non-unity\\oculus_store\\screenshots\\sc";
		Game.Press("s");
		Game.Press("s");
		Assert.True(File.Exists(path + "0.png") && File.Exists(path + "1.png"));
		File.Delete(path + "0.png");
		File.Delete(path + "1.png");
	}

	[Fact]
	public void OvrInputLogCountsBackPressesAndClicks() {
		Game.Level();
		Game.Run();
		var log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured for the test and put back in finally, even when a press
		// throws.
		Console.SetOut(log);
		try {
			OVRInput.active = OVRInput.Controller.Touchpad;
			for (int i = 0; i < 2; i++) {
				OVRInput.back = true;
				Game.Run();
				OVRInput.back = false;
				Game.Run();
			}
			Game.Press("mouse 0");
		} finally {
			Console.SetOut(console);
		}
		string text = log.ToString();
		Assert.Contains("back pressed 0", text);
		Assert.Contains("back pressed 1", text);
		// Two back presses on the Touchpad controller log counts 0 and 1, and nothing for a third.
		Assert.DoesNotContain("back pressed 2", text);
		Assert.Contains("mouse down 0", text);
	}

	[Fact]
	public void FollowerKeepsItsOffsetButNotTheRotationUntilTheParentGoes() {
		Game.Level();
		Game.Run();
		Transform parent = Scenes.follower.locParent;
		Vector3 offset = Scenes.follower.transform.position - parent.position;
		parent.position += new Vector3(1, 2, 3);
		// A 90 degree turn of the parent about y must leave the follower facing +z while it keeps
		// its offset.
		parent.rotation = Quaternion.Euler(0, 90, 0);
		Game.Run();
		Game.Near(parent.position + offset, Scenes.follower.transform.position);
		Game.Near(Vector3.forward, Scenes.follower.transform.forward);
		Vector3 last = Scenes.follower.transform.position;
		UnityEngine.Object.Destroy(parent.gameObject);
		// Two frames are run after Destroy; the follower then stays where it last was.
		Game.Run(2);
		Game.Near(last, Scenes.follower.transform.position);
	}

	[Fact]
	public void RandomItemPicksEveryItemAndThrowsOnAnEmptyList() {
		var list = new List<string> { "a", "b", "c" };
		var seen = new HashSet<string>();
		for (int i = 0; i < 200; i++) {
			// If draws are uniform, missing any one of three items in 200 draws has a chance of
			// about 3 * (2/3)^200, under 1e-34.
			seen.Add(list.RandomItem());
		}
		Assert.Equal(3, seen.Count);
		Assert.Throws<IndexOutOfRangeException>(() => new List<int>().RandomItem());
	}
}
