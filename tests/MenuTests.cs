/*
 * Checks the start menu, saved progress and level loading. Progress is one PlayerPrefs int that,
 * by these asserts, encodes level * 4 + checkpoint: 4 is level 1 checkpoint 0, 9 is level 2
 * checkpoint 1, 14 is level 3 checkpoint 2 and 20 is level 5 checkpoint 0. The scene index equals
 * the level. Each test boots with prefs set through Game.Boot's callback, which runs after all
 * prefs are deleted, so each test starts from only the values it sets.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStep;
using Xunit;

public class MenuTests {
	[Fact]
	public void StartReadsProgressAndOpensLevelButtonsUpToIt() {
		Game.Boot(prefs: () => PlayerPrefs.SetInt("progress", 9));
		Assert.Equal(2, LevelManager.FurthestLevel());
		Assert.Equal(1, LevelManager.FurthestCheckpoint());
		Assert.True(Scenes.bodyRigidbody.isKinematic);
		for (int i = 0; i < Scenes.levelButtons.Length; i++) {
			// With progress 9, button i opens when i <= 9 - 4, so buttons 0 to 5 are interactable.
			Assert.Equal(i <= 5, Scenes.levelButtons[i].interactable);
		}
	}

	[Fact]
	public void MissingOrOutOfRangeProgressResetsToFour() {
		Game.Boot();
		Assert.Equal(4, PlayerPrefs.GetInt("progress"));
		// 30 would be level 7 checkpoint 2 and 3 would be level 0 checkpoint 3; both are reset to
		// 4, leaving only the first button open.
		foreach (int saved in new[] { 30, 3 }) {
			Game.Boot(prefs: () => PlayerPrefs.SetInt("progress", saved));
			Assert.Equal(4, PlayerPrefs.GetInt("progress"));
			Assert.Equal(1, LevelManager.FurthestLevel());
			Assert.True(Scenes.levelButtons[0].interactable);
			Assert.False(Scenes.levelButtons[1].interactable);
		}
	}

	[Fact]
	public void ContinueFadesToWhiteLoadsTheFurthestCheckpointAndFadesBack() {
		Game.Boot(prefs: () => PlayerPrefs.SetInt("progress", 9));
		Scenes.menuActions.LoadCurrentProgress();
		// After 25 frames, 0.5 s, the menu scene is still loaded and the hurt plane is fading in;
		// by 55 frames, level 2 is in with the body at the checkpoint position.
		Game.Run(25);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Scenes.hurtPlane.material.color.a > 0.3f);
		Game.Run(30);
		Assert.Equal(2, Application.loadedLevel);
		Game.Near(new Vector3(20, 1, 0), Scenes.body.transform.position);
		Assert.False(Scenes.bodyRigidbody.isKinematic);
		Assert.False(MenuActions.menuCanvas.enabled);
		Game.Run(60);
		Assert.Equal(0, Scenes.hurtPlane.material.color.a, 3);
	}

	[Fact]
	public void LevelSelectLoadsByIndexAtOnceAndByCombinedNumberAfterTheFade() {
		Game.Boot();
		Game.Click(Scenes.loadLevelButton);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.False(MenuActions.menuCanvas.enabled);
		Game.Near(new Vector3(0, 1, 0), Scenes.body.transform.position);

		// 14 decodes to level 3 checkpoint 2. Ten frames in, level 1 is still loaded, and within
		// 60 frames scene 3 has the body at (40, 1, 0).
		Scenes.menuActions.LoadLevelCheckpoint(14);
		Game.Run(10);
		Assert.Equal(1, Application.loadedLevel);
		Game.Run(50);
		Assert.Equal(3, Application.loadedLevel);
		Game.Near(new Vector3(40, 1, 0), Scenes.body.transform.position);

		// 21 decodes to level 5 checkpoint 1, and level 5 leaves the body kinematic.
		Scenes.menuActions.LoadLevelCheckpoint(21);
		Game.Run(60);
		Assert.Equal(5, Application.loadedLevel);
		Game.Near(new Vector3(0, 1, 100), Scenes.body.transform.position);
		Assert.True(Scenes.bodyRigidbody.isKinematic);
	}

	[Fact]
	public void ExitQuitsAndWritesThePrefs() {
		File.Delete("playerprefs.txt");
		Game.Boot(prefs: () => PlayerPrefs.SetInt("progress", 13));
		Scenes.menuActions.ExitGame();
		Assert.True(Engine.quit);
		// The prefs file holds the entry as key, type and value separated by tabs.
		Assert.Contains("progress\tint\t13", File.ReadAllText("playerprefs.txt"));
		File.Delete("playerprefs.txt");
	}

	[Fact]
	public void EndzoneSavesProgressAndLoadsTheNextLevel() {
		Game.Level(4);
		Game.Run();
		Scenes.body.transform.position = Scenes.endzone.transform.position;
		Game.Run(60);
		// Finishing level 4 saves 20, level 5 checkpoint 0, sets complete and loads scene 5.
		Assert.Equal(20, PlayerPrefs.GetInt("progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("complete"));
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void ProgressOnlyMovesForward() {
		Game.Boot();
		LevelManager.SetProgress(3, 2);
		LevelManager.SetProgress(2, 3);
		LevelManager.SetProgress(3, 1);
		// The 11 from (2, 3) and the 13 from (3, 1) are below the 14 from (3, 2), so only (3, 3),
		// giving 15, raises it.
		Assert.Equal(14, PlayerPrefs.GetInt("progress"));
		LevelManager.SetProgress(3, 3);
		Assert.Equal(15, PlayerPrefs.GetInt("progress"));
		Assert.False(PlayerPrefs.HasKey("complete"));
	}

	[Fact]
	public void MenuOpensAheadOfThePlayerWithMovementOffAndClosesWithMovementBack() {
		Game.Boot();
		Game.Look(Scenes.lookDownTrigger.transform.position);
		Game.Press("m");
		Assert.False(Scenes.tiltForMenu.showMenu);

		Scenes.head.transform.localRotation = Quaternion.identity;
		// Resetting the head first leaves it facing +z, where the menu is then expected at
		// menuDist ahead of the body.
		Scenes.menuActions.LoadLevel(2);
		Game.Run(2);
		Assert.False(MenuActions.menuCanvas.enabled);
		Assert.False(Scenes.bodyRigidbody.isKinematic);
		Game.Press("m");
		Assert.True(MenuActions.menuCanvas.enabled);
		Assert.True(Scenes.bodyRigidbody.isKinematic);
		Game.Near(Scenes.body.transform.position + new Vector3(0, 0, Scenes.tiltForMenu.menuDist), Scenes.menu.transform.position);
		Game.Press("m");
		Assert.False(MenuActions.menuCanvas.enabled);
		Assert.False(Scenes.bodyRigidbody.isKinematic);

		EmulatedControllerProvider.appButton = true;
		Game.Run();
		EmulatedControllerProvider.appButton = false;
		Assert.True(MenuActions.menuCanvas.enabled);
		// The Daydream app button, the GearVR back button and looking at the trigger each toggle
		// the menu in turn.
		OVRInput.active = OVRInput.Controller.Touchpad;
		OVRInput.back = true;
		Game.Run();
		Assert.False(MenuActions.menuCanvas.enabled);
		Game.Look(Scenes.lookDownTrigger.transform.position);
		Game.Run();
		Assert.True(MenuActions.menuCanvas.enabled);
	}

	[Fact]
	public void ClosingTheMenuInTheLastLevelLeavesMovementOff() {
		Game.Level(5);
		Game.Run();
		Game.Press("m");
		Game.Press("m");
		Assert.False(MenuActions.menuCanvas.enabled);
		Assert.True(Scenes.bodyRigidbody.isKinematic);
	}

	[Fact]
	public void OptionsLoadSaveAndApplyThroughThePlayer() {
		Game.Boot(prefs: () => {
			PlayerPrefs.SetInt("version", 13);
			PlayerPrefs.SetFloat("sensitivity", 1);
			PlayerPrefs.SetInt("backwardsEnabled", 0);
		});
		// Sensitivity maps to the threshold as 0.7 - 0.6 * s: 1 gives 0.1, 0 gives 0.7, and the
		// 0.65 default gives 0.31.
		Assert.Equal(0.1f, StepDetector.instance.stepMinThreshold, 3);
		Assert.Equal(WalkType.ForwardsOnly, Scenes.walk.walkType);
		Assert.False(Scenes.options.togBackwards.isOn);

		Game.Click(Scenes.options.togBackwards);
		Game.Click(Scenes.options.togMagnet);
		Game.Click(Scenes.options.togSound);
		Scenes.options.sliderSensitivity.value = 0;
		Assert.True(Scenes.options.togBackwards.isOn);
		Assert.Equal(WalkType.ForwardsBackwards, Scenes.walk.walkType);
		Assert.Equal(0.7f, StepDetector.instance.stepMinThreshold, 3);
		Assert.False(ExtraInput.useMagnet);
		Assert.False(Scenes.body.GetComponent<PlaySoundOnStep>().shouldPlay);
		Assert.Equal(1, PlayerPrefs.GetInt("backwardsEnabled"));
		Assert.Equal(0, PlayerPrefs.GetInt("useMagnet"));
		Assert.Equal(0, PlayerPrefs.GetFloat("sensitivity", -1));
		Assert.Equal("0.00", Scenes.options.sliderText.text);

		Game.Click(Scenes.resetSettingsButton);
		Assert.Equal(0.31f, StepDetector.instance.stepMinThreshold, 3);
		Assert.True(ExtraInput.useMagnet && Scenes.options.togMagnet.isOn);
	}

	[Fact]
	public void AnotherOptionsVersionResetsToDefaults() {
		Game.Boot(prefs: () => {
			PlayerPrefs.SetInt("version", 12);
			PlayerPrefs.SetFloat("sensitivity", 1);
			PlayerPrefs.SetInt("vignette", 0);
		});
		// A version 12 save is dropped: version becomes 13, and sensitivity and vignette go back
		// to their defaults.
		Assert.Equal(13, PlayerPrefs.GetInt("version"));
		Assert.Equal(0.65f, Options.visibleSensitivity, 3);
		Assert.True(Scenes.walk.vignetteEnabled);
	}

	[Fact]
	public void JoystickButtonCaptureTakesThePressedButtonOrTimesOut() {
		Game.Boot();
		Game.Click(Scenes.captureButton);
		Assert.Equal("press a button", Scenes.options.buttonText.text);
		Input.SetKey("joystick 2 button 5", true);
		Game.Run();
		Assert.Equal("joystick 2 button 5", ExtraInput.joystickButton);
		Assert.Equal("joystick 2 button 5", PlayerPrefs.GetString("button"));

		Scenes.options.SetJoystickButton();
		Input.SetKey("joystick 2 button 5", false);
		// The capture gives up between 9.9 s and 10.1 s, restoring the old button's text, and a
		// key pressed afterwards is not taken.
		Game.RunSeconds(9.9f);
		Assert.Equal("press a button", Scenes.options.buttonText.text);
		Game.RunSeconds(0.2f);
		Assert.Equal("joystick 2 button 5", Scenes.options.buttonText.text);
		Input.SetKey("joystick 1 button 3", true);
		Game.Run();
		Assert.Equal("joystick 2 button 5", ExtraInput.joystickButton);
	}
}
