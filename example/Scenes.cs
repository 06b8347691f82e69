/*
 * Builds every scene of the game in code. Register adds three builders to Engine.scenes in build
 * order. Each builder creates objects through Obj, adds components, fills their fields, wires
 * buttons, toggles and event triggers to handler methods, and keeps the key parts in static fields
 * for Program to read. Menu builds the Player root and the menu canvas. Level and LastLevel find
 * the body by its "playerRigidBody" tag, so Menu must have built the Player first; otherwise their
 * enemies get a null target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRStep;

/// <summary>
/// The game's scenes, laid out in code as the Unity scenes would hold them: objects, tags,
/// inspector fields and button wiring. The fields keep the parts of the scenes last built.
/// </summary>
public static class Scenes {
	// menu, scene 0; the Player root outlives it
	public static Player player;
	/// <summary>
	/// body carries the "playerRigidBody" tag that both level builders search for. head is its
	/// child and holds the reticle, hold point, hurt plane and vignette.
	/// </summary>
	public static GameObject body, head, menu, lookDownTrigger;
	public static Rigidbody bodyRigidbody;
	public static WIPController walk;
	public static StepDetector stepDetector;
	public static AudioSource stepSound, music;
	public static PlayerHealth health;
	public static MeshRenderer hurtPlane;
	public static VignetteController vignette;
	public static TractorBeam tractorBeam;
	public static ExtraInput input;
	public static GvrReticlePointer reticle;
	public static GvrLaserPointer daydreamLaser, oculusLeftLaser, oculusRightLaser;
	public static MenuActions menuActions;
	public static Button continueButton, exitButton, creditsButton, loadLevelButton, resetSettingsButton, captureButton;
	/// <summary>
	/// Seventeen entries, where entry i loads combined index i + 4, so the array covers 4 to 20.
	/// </summary>
	public static Button[] levelButtons;
	public static Options options;
	public static SwapCredits credits;
	public static TiltForMenu tiltForMenu;
	public static LevelManager levelManager;
	public static CubeGrid cubeGrid;
	// levels 1 to 4
	public static GameObject checkpoints, endzone;
	public static PowerSlider powerSlider;
	public static MultiInputPower powerHub;
	public static Door door;
	public static DoorSlider doorSlider;
	public static RaisingPlatform platform;
	public static PowerColorChange powerLight;
	public static PowerMaterialChange powerPanel;
	public static GrabableObject box;
	public static EnemyZone enemyZone;
	public static EnemyBehavior[] enemies;
	public static TutorialNextTextTrigger tutorial;
	public static BarrierDoor barrier;
	public static ChildOnlyPosition follower;
	public static ShowFPS fps;
	public static TakeScreenshot screenshot;
	public static TestOVRInput ovrInputLog;
	// the last level, scene 5
	public static Spawner spawner;

	/// <summary>
	/// Unity's build list: the menu, levels 1 to 4 and the last level.
	/// </summary>
	public static void Register() {
		// The order sets the indices: Menu is 0, the loop adds Level as 1 to 4, and LastLevel is
		// 5.
		Engine.scenes.Add(Menu);
		for (int i = 1; i <= 4; i++) {
			Engine.scenes.Add(Level);
		}
		Engine.scenes.Add(LastLevel);
	}

	/// <summary>
	/// The parent is set before the local position and scale, so pos and scale are relative to it;
	/// with a null parent they are world values.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 pos, Vector3 scale, string tag = "Untagged") {
		var g = new GameObject(name);
		g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = pos;
		g.transform.localScale = scale;
		return g;
	}

	static GameObject Obj(string name, Transform parent, Vector3 pos, string tag = "Untagged") {
		return Obj(name, parent, pos, Vector3.one, tag);
	}

	/// <summary>
	/// Makes one new Material per colour, in argument order. Two colours give the two material
	/// slots that Box and the enemy eye use.
	/// </summary>
	static MeshRenderer Mesh(GameObject g, params Color[] colors) {
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.sharedMaterials = System.Array.ConvertAll(colors, c => new Material { color = c });
		return r;
	}

	/// <summary>
	/// Colliders are solid unless trigger is true. GvrPointerInputModuleImpl.PointedAt skips
	/// trigger colliders, so anything meant to be pointed at keeps the default.
	/// </summary>
	static T Collide<T>(GameObject g, bool trigger = false) where T : Collider, new() {
		T c = g.AddComponent<T>();
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// A button-sized object with a collider for the pointer.
	/// </summary>
	static T Clickable<T>(string name, Transform parent, Vector3 pos, string tag = "Untagged") where T : Component, new() {
		// Scaled 1 by 0.3 by 0.1 in the parent's space, with a solid box collider so the pointer
		// ray can land on it.
		GameObject g = Obj(name, parent, pos, new Vector3(1, 0.3f, 0.1f), tag);
		Collide<BoxCollider>(g);
		return g.AddComponent<T>();
	}

	static Button MakeButton(string name, Transform parent, Vector3 pos, string tag, System.Action onClick) {
		Button b = Clickable<Button>(name, parent, pos, tag);
		// The lambda calls onClick at click time. A method group passed in stays bound to the
		// instance it came from at build time, such as this scene's menuActions.
		b.onClick.AddListener(() => onClick());
		return b;
	}

	static Toggle MakeToggle(string name, Transform parent, float y, System.Action<bool> onChange) {
		Toggle t = Clickable<Toggle>(name, parent, new Vector3(0, y, 0));
		t.onValueChanged.AddListener(onChange);
		return t;
	}

	static T Ui<T>(string name, Transform parent) where T : Component, new() {
		return Obj(name, parent, Vector3.zero).AddComponent<T>();
	}

	/// <summary>
	/// enter and exit name the messages the target receives when a pointer moves onto or off g. A
	/// null exit sends nothing on leaving.
	/// </summary>
	static EventTrigger Trigger(GameObject g, GameObject target, string enter, string exit = null) {
		EventTrigger t = g.AddComponent<EventTrigger>();
		t.target = target;
		t.onPointerEnter = enter;
		t.onPointerExit = exit;
		return t;
	}

	/// <summary>
	/// A slider in front of its wider pane, both under a panel at pos.
	/// </summary>
	static T Slider<T>(string name, Vector3 pos, out GameObject pane) where T : MonoBehaviour, new() {
		// The panel has no parent, so pos is a world position. The slider sits one unit right of
		// the panel's centre. The pane, 4.4 wide, is centred on the panel 0.2 along z and spans
		// local x -2.2 to 2.2, behind the slider.
		GameObject panel = Obj(name + "Panel", null, pos);
		GameObject slider = Obj(name, panel.transform, new Vector3(1, 0, 0), new Vector3(1, 0.4f, 0.2f));
		Mesh(slider, grey);
		Collide<BoxCollider>(slider);
		slider.AddComponent<GvrAudioSource>();
		pane = Obj(name + "Pane", panel.transform, new Vector3(0, 0, 0.2f), new Vector3(4.4f, 0.6f, 0.1f));
		Collide<BoxCollider>(pane);
		return slider.AddComponent<T>();
	}

	static Color grey = new Color(0.5f, 0.5f, 0.5f), green = new Color(0, 1, 0), blue = new Color(0, 0, 1);

	public static void Menu() {
		// With the root at the origin, the body ends up at y 1 and the head at y 1.4, the height
		// the menu is placed at.
		GameObject root = Obj("Player", null, Vector3.zero, "Player");
		player = root.AddComponent<Player>();

		body = Obj("PlayerBody", root.transform, new Vector3(0, 1, 0), "playerRigidBody");
		bodyRigidbody = body.AddComponent<Rigidbody>();
		bodyRigidbody.useGravity = false;
		Collide<BoxCollider>(body);
		walk = body.AddComponent<WIPController>();
		stepDetector = body.AddComponent<StepDetector>();
		stepSound = body.AddComponent<AudioSource>();
		body.AddComponent<PlaySoundOnStep>().sound = stepSound;
		health = body.AddComponent<PlayerHealth>();
		body.AddComponent<PlayerTriggers>();

		head = Obj("Head", body.transform, new Vector3(0, 0.4f, 0), "MainCamera");
		tractorBeam = head.AddComponent<TractorBeam>();
		GameObject hold = Obj("HoldPoint", head.transform, new Vector3(0, 0, 2), new Vector3(0.5f, 0.5f, 0.5f), "box");
		hold.AddComponent<GrabPosition>();
		tractorBeam.heldPosition = hold.transform;
		tractorBeam.cardboardHead = head.transform;
		tractorBeam.heldBoxCollider = Collide<BoxCollider>(hold);
		// The plane 0.3 ahead starts white with alpha 0, fully clear. PlayerHealth and
		// PlayerTriggers share this one renderer.
		hurtPlane = Mesh(Obj("HurtPlane", head.transform, new Vector3(0, 0, 0.3f)), new Color(1, 1, 1, 0));
		health.hurtPlane = hurtPlane;
		body.GetComponent<PlayerTriggers>().effectPlane = hurtPlane;
		// One unit ahead, the distance VignetteController's FieldOfView sizes for. A value of 90
		// gives a scale of 2·tan 45° = 2.
		GameObject vignetteObj = Obj("Vignette", head.transform, new Vector3(0, 0, 1));
		Mesh(vignetteObj, new Color(0, 0, 0));
		vignette = vignetteObj.AddComponent<VignetteController>();
		walk.head = head.transform;
		walk.vignetteController = vignette;
		// At the head's origin the reticle points wherever the head faces; Program's Click aims it
		// by turning the head with LookAt.
		reticle = Obj("Reticle", head.transform, Vector3.zero).AddComponent<GvrReticlePointer>();
		// Sits 0.3 to the side of the body and 0.2 ahead. The Daydream and Oculus right lasers
		// share this spot.
		daydreamLaser = Obj("DaydreamLaser", body.transform, new Vector3(0.3f, 0, 0.2f)).AddComponent<GvrLaserPointer>();
		oculusLeftLaser = Obj("OculusLeftLaser", body.transform, new Vector3(-0.3f, 0, 0.2f)).AddComponent<GvrLaserPointer>();
		oculusRightLaser = Obj("OculusRightLaser", body.transform, new Vector3(0.3f, 0, 0.2f)).AddComponent<GvrLaserPointer>();
		// the lasers start switched off; ExtraInput turns on the one its headset uses
		foreach (GvrLaserPointer laser in new[] { daydreamLaser, oculusLeftLaser, oculusRightLaser }) {
			laser.gameObject.SetActive(false);
		}

		GameObject inputObj = Obj("Input", root.transform, Vector3.zero);
		input = inputObj.AddComponent<ExtraInput>();
		input.pointerInput = inputObj.AddComponent<GvrPointerInputModule>();
		input.reticlePointerObject = reticle;
		input.GvrControllerInputPointerObject = daydreamLaser;
		input.OculusLeftHandLaser = oculusLeftLaser;
		input.OculusRightHandLaser = oculusRightLaser;
		// Small touches are damped: 0.5 maps to 0.25 and -0.5 to -0.25, while 0 and ±1 pass
		// unchanged.
		input.touchpadInputCurve = new AnimationCurve(new Keyframe(-1, -1), new Keyframe(-0.5f, -0.25f),
			new Keyframe(0, 0), new Keyframe(0.5f, 0.25f), new Keyframe(1, 1));
		Obj("EventSystem", root.transform, Vector3.zero).AddComponent<EventSystem>();

		// At y 1.4, three units ahead of the root, level with the head at the start.
		// GvrPointerInputModuleImpl ignores colliders under a disabled canvas, so the buttons
		// below can only be clicked while this Canvas is enabled.
		menu = Obj("Menu", root.transform, new Vector3(0, 1.4f, 3), "menu");
		menu.AddComponent<Canvas>();
		menuActions = menu.AddComponent<MenuActions>();
		continueButton = MakeButton("Continue", menu.transform, new Vector3(0, 0.6f, 0), "Untagged", menuActions.LoadCurrentProgress);
		exitButton = MakeButton("Exit", menu.transform, new Vector3(0, -0.6f, 0), "Untagged", menuActions.ExitGame);
		loadLevelButton = MakeButton("LoadLevel1", menu.transform, Vector3.zero, "Untagged", () => menuActions.LoadLevel(1));
		levelButtons = new Button[17];
		// Four columns 1.2 apart from x 2, and rows 0.4 apart falling from y 0.6, giving five
		// rows. For i = 5: combined is 9, the name is "LevelButton09", x = 2 + 1.2 = 3.2 and y =
		// 0.6 - 0.4 = 0.2.
		for (int i = 0; i < 17; i++) {
			// The copy is needed because i is a single variable shared by all iterations. Lambdas
			// that captured it would all load 21 once the loop ends.
			int combined = i + 4;
			var pos = new Vector3(2 + (i % 4) * 1.2f, 0.6f - (i / 4) * 0.4f, 0);
			levelButtons[i] = MakeButton("LevelButton" + combined.ToString("00"), menu.transform, pos, "levelButton",
				() => menuActions.LoadLevelCheckpoint(combined));
		}
		// Options sits 3 left of the menu. Its toggles step down from y 1.2 to -0.8 in steps of
		// 0.4, followed by Reset at -1.2 and the capture button at -1.6.
		options = Obj("Options", menu.transform, new Vector3(-3, 0, 0)).AddComponent<Options>();
		Transform optionsPanel = options.transform;
		options.sliderText = Ui<Text>("SensitivityText", optionsPanel);
		options.sliderSensitivity = Ui<Slider>("Sensitivity", optionsPanel);
		options.sliderSensitivity.onValueChanged.AddListener(options.SetSensitivity);
		options.togBackwards = MakeToggle("Backwards", optionsPanel, 1.2f, options.SetBackwards);
		options.togSound = MakeToggle("StepSound", optionsPanel, 0.8f, options.SetStepSound);
		options.togMagnet = MakeToggle("Magnet", optionsPanel, 0.4f, options.SetMagnet);
		options.togVignette = MakeToggle("Vignette", optionsPanel, 0, options.SetComfortVignette);
		options.togDaydreamTouchpad = MakeToggle("DaydreamTouchpad", optionsPanel, -0.4f, options.SetDaydreamTouchpad);
		options.togJoystickHorizontal = MakeToggle("JoystickHorizontal", optionsPanel, -0.8f, options.SetJoystickHorizontal);
		resetSettingsButton = MakeButton("ResetSettings", optionsPanel, new Vector3(0, -1.2f, 0), "Untagged", options.ResetSettings);
		captureButton = MakeButton("JoystickButton", optionsPanel, new Vector3(0, -1.6f, 0), "Untagged", options.SetJoystickButton);
		options.buttonText = Ui<Text>("JoystickButtonText", captureButton.transform);
		// Credits sits 5 left of the menu, and only its first text starts enabled.
		credits = Obj("Credits", menu.transform, new Vector3(-5, 0, 0)).AddComponent<SwapCredits>();
		credits.credits1 = Ui<Text>("Credits1", credits.transform);
		credits.credits2 = Ui<Text>("Credits2", credits.transform);
		credits.credits2.enabled = false;
		creditsButton = MakeButton("CreditsButton", credits.transform, new Vector3(0, -1, 0), "Untagged", credits.Toggle);

		tiltForMenu = Obj("TiltForMenu", root.transform, Vector3.zero).AddComponent<TiltForMenu>();
		tiltForMenu.menuCanvas = menu.GetComponent<Canvas>();
		tiltForMenu.playerRigidBody = body.transform;
		// A flat 2 by 0.2 by 2 pad 1.5 below the body, at world y -0.5 at the start. Looking down
		// onto it sends TriggerMenuLookDown to the TiltForMenu object; looking away sends nothing.
		lookDownTrigger = Obj("LookDownTrigger", body.transform, new Vector3(0, -1.5f, 0), new Vector3(2, 0.2f, 2));
		Collide<BoxCollider>(lookDownTrigger);
		Trigger(lookDownTrigger, tiltForMenu.gameObject, "TriggerMenuLookDown");

		levelManager = Obj("LevelManager", null, Vector3.zero).AddComponent<LevelManager>();
		GameObject musicObj = Obj("Music", null, Vector3.zero);
		music = musicObj.AddComponent<AudioSource>();
		musicObj.AddComponent<ContinuousMusic>();
		music.Play();

		// The tile is built as an ordinary object and then passed to Engine.Prefab for the grid.
		// Its curve rises from 0 to 0.5 at time 0.25 and falls back to 0 at 0.5. Pointing at the
		// tile sends OnPointerEnter to the tile itself.
		GameObject tile = Obj("Tile", null, Vector3.zero);
		Mesh(tile, grey);
		Collide<BoxCollider>(tile);
		CubeGridEffect effect = tile.AddComponent<CubeGridEffect>();
		effect.baseColor = grey;
		effect.changeColors = new[] { green, blue, Color.red };
		effect.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 0.5f), new Keyframe(0.5f, 0));
		Trigger(tile, tile, "OnPointerEnter");
		cubeGrid = Obj("CubeGrid", null, new Vector3(5, 0, 5)).AddComponent<CubeGrid>();
		cubeGrid.squaresX = 3;
		cubeGrid.squaresZ = 3;
		cubeGrid.spacing = 1.5f;
		cubeGrid.scaleSize = 1;
		cubeGrid.gridPrefab = Engine.Prefab(tile);
	}

	public static void Level() {
		// Four checkpoints 20 apart along x at height 1, at x 0, 20, 40 and 60. Only the parent
		// carries the "checkpoints" tag.
		checkpoints = Obj("Checkpoints", null, Vector3.zero, "checkpoints");
		for (int i = 0; i < 4; i++) {
			Obj("Checkpoint" + i, checkpoints.transform, new Vector3(i * 20, 1, 0));
		}
		// A trigger 4 by 3 by 1 centred at z 4, so it spans z 3.5 to 4.5.
		endzone = Obj("EndZone", null, new Vector3(0, 1, 4), new Vector3(4, 3, 1), "endzone");
		Collide<BoxCollider>(endzone, true);
		GameObject text1 = Obj("TutorialText1", null, new Vector3(0, 3, 6));
		GameObject text2 = Obj("TutorialText2", null, new Vector3(0, 3, 6));
		// This trigger spans z 1.75 to 2.25, so walking forward from the start crosses it before
		// reaching the end zone.
		tutorial = Obj("TutorialTrigger", null, new Vector3(0, 1, 2), new Vector3(4, 3, 0.5f)).AddComponent<TutorialNextTextTrigger>();
		Collide<BoxCollider>(tutorial.gameObject, true);
		tutorial.disableText = text1.AddComponent<Text>();
		tutorial.enableText = text2.AddComponent<Text>();
		tutorial.enableText.enabled = false;

		// checkpoint 1: the power slider and what it powers; the targets start before the hub
		GameObject doorObj = Obj("Door", null, new Vector3(40, 1.5f, 10));
		Mesh(doorObj, grey);
		Collide<MeshCollider>(doorObj);
		doorObj.AddComponent<GvrAudioSource>();
		door = doorObj.AddComponent<Door>();
		door.portal = doorObj.AddComponent<OcclusionPortal>();
		door.framePowered = new Material { color = green };
		door.frameUnpowered = new Material { color = grey };
		door.linePowered = new Material { color = blue };
		door.lineUnpowered = new Material { color = grey };
		door.doorPowered = green;
		door.doorUnpowered = grey;
		// Frame and Line start with the unpowered materials, and lineMaterials lists the frame
		// first.
		MeshRenderer frame = Obj("Frame", doorObj.transform, Vector3.zero).AddComponent<MeshRenderer>();
		frame.sharedMaterial = door.frameUnpowered;
		MeshRenderer line = Obj("Line", doorObj.transform, Vector3.zero).AddComponent<MeshRenderer>();
		line.sharedMaterial = door.lineUnpowered;
		door.lineMaterials = new[] { frame, line };

		// At (40, 1.4, 4), in line with checkpoint 2 at x 40.
		doorSlider = Slider<DoorSlider>("DoorSlider", new Vector3(40, 1.4f, 4), out GameObject doorPane);
		doorSlider.sliderPane = doorPane;
		Transform doorPanel = doorSlider.transform.parent;
		// The three panes sit at -1.5, 0 and 1.5 across the panel, and the middle one starts with
		// zero width.
		doorSlider.visPaneLeft = Obj("PaneLeft", doorPanel, new Vector3(-1.5f, 0, 0)).transform;
		doorSlider.visPaneMid = Obj("PaneMid", doorPanel, Vector3.zero, new Vector3(0, 1, 1)).transform;
		doorSlider.visPaneRight = Obj("PaneRight", doorPanel, new Vector3(1.5f, 0, 0)).transform;
		// The door and the slider refer to each other, so both links are set once both exist.
		doorSlider.door = door;
		door.slider = doorSlider;
		doorSlider.normalColor = grey;
		doorSlider.highlightColor = blue;
		doorSlider.activeColor = green;
		doorSlider.unpoweredColor = new Color(0.2f, 0.2f, 0.2f);

		// Turned -90 degrees about x. Its zone below is 2 by 1 by 2 at y 2.5, covering heights 2
		// to 3, the values given to triggerHeight and nonTriggerHeight.
		GameObject platformObj = Obj("Platform", null, new Vector3(30, 0, 5), "raisingplatform");
		platformObj.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Mesh(platformObj, grey);
		Collide<BoxCollider>(platformObj);
		platformObj.AddComponent<Rigidbody>().isKinematic = true;
		platformObj.AddComponent<GvrAudioSource>();
		platform = platformObj.AddComponent<RaisingPlatform>();
		platform.heightChange = 3;
		platform.poweredMat = new Material { color = green };
		platform.unpoweredMat = new Material { color = grey };
		RaisingPlatformTriggerZone zone = Obj("PlatformZone", null, new Vector3(30, 2.5f, 5), new Vector3(2, 1, 2)).AddComponent<RaisingPlatformTriggerZone>();
		Collide<BoxCollider>(zone.gameObject, true);
		zone.platform = platform;
		zone.triggerHeight = 2;
		zone.nonTriggerHeight = 3;

		GameObject lightObj = Obj("PowerLight", null, new Vector3(24, 3, 6));
		Mesh(lightObj, grey);
		powerLight = lightObj.AddComponent<PowerColorChange>();
		powerLight.poweredCol = green;
		powerLight.unpoweredCol = grey;
		GameObject panelObj = Obj("PowerPanel", null, new Vector3(24, 2, 6));
		Mesh(panelObj, grey);
		powerPanel = panelObj.AddComponent<PowerMaterialChange>();
		powerPanel.powerMat = new Material { color = green };
		powerPanel.unpoweredMat = new Material { color = grey };

		GameObject hubObj = Obj("PowerHub", null, new Vector3(22, 0, 6));
		Mesh(hubObj, grey);
		powerHub = hubObj.AddComponent<MultiInputPower>();
		// powerSlider is the only object here whose poweredObjects list holds the hub.
		powerHub.powerCount = 1;
		powerHub.poweredColor = green;
		powerHub.unpoweredColor = grey;
		powerHub.poweredObjects = new Powerable[] { door, platform, powerLight, powerPanel };

		// At (20, 1.4, 4), beside checkpoint 1. References run from this slider to the hub, and
		// from the hub to its four targets.
		powerSlider = Slider<PowerSlider>("Slider", new Vector3(20, 1.4f, 4), out GameObject pane);
		powerSlider.sliderPane = pane;
		powerSlider.poweredObjects = new Powerable[] { powerHub };
		powerSlider._powered = true;
		powerSlider.normalColor = grey;
		powerSlider.highlightColor = blue;
		powerSlider.activeColor = green;
		powerSlider.unpoweredColor = new Color(0.2f, 0.2f, 0.2f);

		// checkpoint 3: the box for the tractor beam
		box = Box(new Vector3(60, 1.4f, 6));

		// past checkpoint 3: the enemies
		Transform target = GameObject.FindGameObjectWithTag("playerRigidBody")?.transform;
		// A trigger 20 by 8 by 20 spanning x 70 to 90 and z 0 to 20, so both enemies, at x 78 and
		// 82 with z 12, start inside it and share this collider.
		enemyZone = Obj("EnemyZone", null, new Vector3(80, 3, 10), new Vector3(20, 8, 20)).AddComponent<EnemyZone>();
		Collider zoneCollider = Collide<BoxCollider>(enemyZone.gameObject, true);
		enemies = new[] { Enemy(new Vector3(78, 3, 12), target, zoneCollider), Enemy(new Vector3(82, 3, 12), target, zoneCollider) };
		enemyZone.enemies = enemies;
		// Starts one unit above the first enemy without being parented to it; locParent names that
		// enemy instead.
		follower = Obj("EnemyGlow", null, new Vector3(78, 4, 12)).AddComponent<ChildOnlyPosition>();
		follower.locParent = enemies[0].transform;

		// Five units behind the start, with a 5 by 5 by 1 closed door and an inactive hole object.
		GameObject barrierObj = Obj("Barrier", null, new Vector3(0, 1.5f, -5));
		barrierObj.AddComponent<GvrAudioSource>();
		barrier = barrierObj.AddComponent<BarrierDoor>();
		barrier.portal = barrierObj.AddComponent<OcclusionPortal>();
		barrier.closedDoor = Obj("ClosedDoor", barrierObj.transform, Vector3.zero, new Vector3(5, 5, 1)).transform;
		barrier.closedDoorHole = Obj("ClosedDoorHole", barrierObj.transform, Vector3.zero).transform;
		barrier.closedDoorHole.gameObject.SetActive(false);

		GameObject fpsObj = Obj("FPS", null, Vector3.zero);
		fpsObj.AddComponent<Text>();
		fps = fpsObj.AddComponent<ShowFPS>();
		screenshot = Obj("Screenshot", null, Vector3.zero).AddComponent<TakeScreenshot>();
		ovrInputLog = Obj("OVRInputLog", null, Vector3.zero).AddComponent<TestOVRInput>();
	}

	/// <summary>
	/// The box the tractor beam grabs and throws.
	/// </summary>
	static GrabableObject Box(Vector3 pos) {
		// Half-size and tagged "box", the same tag as the head's HoldPoint.
		GameObject boxObj = Obj("Box", null, pos, new Vector3(0.5f, 0.5f, 0.5f), "box");
		Mesh(boxObj, grey, grey);
		Collide<BoxCollider>(boxObj);
		boxObj.AddComponent<Rigidbody>().useGravity = false;
		boxObj.AddComponent<GvrAudioSource>();
		GrabableObject grabable = boxObj.AddComponent<GrabableObject>();
		// One colour per GrabState, in enum order: Dormant grey, Looking blue, Pulling and Held
		// green, None grey.
		grabable.stateColors = new[] { grey, blue, green, green, grey };
		grabable.collideClip = new AudioClip();
		grabable.throwClip = new AudioClip();
		boxObj.AddComponent<ResetOnFall>();
		boxObj.AddComponent<PlaySoundOnCollision>();
		Trigger(boxObj, boxObj, "OnPointerEnter", "OnPointerLeave");
		return grabable;
	}

	/// <summary>
	/// target and zone may be null, as they are for LastLevel's prefab.
	/// </summary>
	static EnemyBehavior Enemy(Vector3 pos, Transform target, Collider zone) {
		GameObject g = Obj("Enemy", null, pos, new Vector3(0.6f, 0.6f, 0.6f));
		Collide<BoxCollider>(g);
		Rigidbody rb = g.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		EnemyBehavior enemy = g.AddComponent<EnemyBehavior>();
		enemy.audioSource = g.AddComponent<AudioSource>();
		// The chained assignment gives all five fields one shared AudioClip.
		enemy.moveSound = enemy.chargeSound = enemy.swoopSound = enemy.hitSound = enemy.explodeSound = new AudioClip();
		enemy.target = target;
		enemy.zone = zone;
		EnemyLookAt look = g.AddComponent<EnemyLookAt>();
		look.target = target;
		GameObject eye = Obj("Eye", g.transform, new Vector3(0, 0, 0.5f), new Vector3(0.5f, 0.5f, 0.5f));
		Mesh(eye, grey, Color.white);
		look.pupilRotationObject = eye.transform;
		return enemy;
	}

	/// <summary>
	/// The same four checkpoints as in Level, moved to z 100.
	/// </summary>
	public static void LastLevel() {
		checkpoints = Obj("Checkpoints", null, Vector3.zero, "checkpoints");
		for (int i = 0; i < 4; i++) {
			Obj("Checkpoint" + i, checkpoints.transform, new Vector3(i * 20, 1, 100));
		}

		// around checkpoint 0, where the player stays: the spawner, its zone and the box to throw
		Transform target = GameObject.FindGameObjectWithTag("playerRigidBody")?.transform;
		// The zone spans x -10 to 10 and z 90 to 110 around checkpoint 0 at (0, 1, 100). Its
		// trigger collider is only added when the zone is handed to the spawner. The spawn points
		// sit 3 to either side of the spawner at z 108.
		GameObject zone = Obj("SpawnerZone", null, new Vector3(0, 3, 100), new Vector3(20, 8, 20));
		spawner = Obj("Spawner", null, new Vector3(0, 3, 108)).AddComponent<Spawner>();
		Obj("SpawnPoint0", spawner.transform, new Vector3(-3, 0, 0));
		Obj("SpawnPoint1", spawner.transform, new Vector3(3, 0, 0));
		// The prefab is built with no target or zone and marked as in the zone; the spawner
		// receives the real target and zone.
		EnemyBehavior prefab = Enemy(Vector3.zero, null, null);
		prefab.playerInZone = true;
		spawner.enemyPrefab = Engine.Prefab(prefab.gameObject);
		spawner.target = target;
		spawner.zone = Collide<BoxCollider>(zone, true);
		box = Box(new Vector3(0, 1.4f, 104));
	}
}
