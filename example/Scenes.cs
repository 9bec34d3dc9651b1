/*
 * Builds the shop and main-game scenes in code for Host to run as scene builders: each creates
 * GameObjects through Make, adds the game's components, wires their public fields together and
 * keeps the objects Program inspects in static fields. MainGame creates the UI bars, the crosshair
 * and the prefab holder first, because Body and Hero read them. Host runs a builder after clearing
 * the old scene, so statics left from an earlier build point at destroyed objects, which compare
 * equal to null.
 */
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// The host's part: the game's two scenes built in code, as their scene files would hold them. Art is blank placeholders.
public static class Scenes
{
	public static PowerUpHandlerScript shop;
	public static ScriptManager manager;
	public static GameObject human, robot, car, enemy, mainCam, canvas, objectivePanel, tutorialUI, hand, ready, hint, levelComplete, crossHair, cutScene;
	public static GameObject healthBar, armorBar, bloodScreen;
	public static Text killText, tutorialText;

	/// <summary>
	/// The parent is set before localPosition, so z is measured along the parent's forward axis: a
	/// marker at z 8 under Level1 at the origin sits at world z 8. An inactive object, or one under
	/// an inactive parent, gets no Awake or Start from Host until it and all its parents are
	/// active.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float z = 0)
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.parent = parent?.transform;
		obj.transform.localPosition = new Vector3(0, 0, z);
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// The box spans 0 to 2 in local height, standing on the object's origin, and size across x and
	/// z: size 2 spans −1 to 1.
	/// </summary>
	static BoxCollider Box(GameObject obj, bool isTrigger, float size)
	{
		var box = obj.AddComponent<BoxCollider>();
		box.isTrigger = isTrigger;
		box.size = new Vector3(size, 2, size);
		box.center = new Vector3(0, 1, 0);
		return box;
	}

	static GameObject Tween(GameObject obj)
	{
		obj.AddComponent<TweenScale>().enabled = false;
		return obj;
	}

	public static void Shop()
	{
		var canvas = Make("Canvas");
		shop = Make("PowerUpHandler").AddComponent<PowerUpHandlerScript>();
		shop.coinsText = Make("Coins", canvas).AddComponent<Text>();
		shop.powerUpWarningText = Tween(Make("PowerUpWarning", canvas)).AddComponent<Text>();
		shop.warningPanel = Make("WarningPanel", canvas, false);
		shop.loading = Make("Loading", canvas, false);
		shop.backBtn = Make("Back", canvas);
		shop.Robot = Make("Robot", null, false);
		shop.Robot.AddComponent<Animator>();
		shop.car = Make("Car");
		shop.powerUpBtns = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			shop.powerUpBtns[i] = Tween(Make(new[] { "Health 30 1", "Damage 30 2", "Armor 30 3" }[i], canvas));
			Make("Price", shop.powerUpBtns[i]);
		}
	}

	/// <summary>
	/// Shared by the heroes, car and enemy; every Health gets the same health bar, armour bar and
	/// blood screen, so those statics must be set before the first call or they arrive as null, or
	/// as an earlier build's objects. swordHitClips is an empty array, not null.
	/// </summary>
	static Health Body(GameObject obj, float size, GameObject gm)
	{
		obj.AddComponent<Rigidbody>();
		Box(obj, false, size);
		obj.AddComponent<Animator>();
		obj.AddComponent<AudioSource>();
		var health = obj.AddComponent<Health>();
		health.gameManager = gm;
		health.playerHealthBar = healthBar;
		health.armorHealthBar = armorBar;
		health.bloodScreenObj = bloodScreen;
		health.swordHitClips = new AudioClip[0];
		obj.AddComponent<ApplyDamageScript>().healthController = health;
		return health;
	}

	/// <summary>
	/// Both heroes share one crosshair and take children 0 and 1 of the prefab holder as muzzle and
	/// bullet, which holds only while MainGame makes Muzzle before Bullet. The ray origin child is
	/// also the single muzzle point.
	/// </summary>
	static GameObject Hero(string name, bool active, GameObject gm, GameObject prefabs)
	{
		GameObject hero = Make(name, null, active, "Player");
		Body(hero, 1, gm).isPlayer = true;
		hero.AddComponent<HeroCtrl>().crossHair = crossHair;
		var shooting = hero.AddComponent<ShootingScript>();
		shooting.rayOrigin = Make("Origin", hero).transform;
		shooting.muzzlePoints = new[] { shooting.rayOrigin };
		shooting.muzzle = prefabs.transform.GetChild(0).gameObject;
		shooting.Bullet = prefabs.transform.GetChild(1).gameObject;
		shooting.damageAmt = 25;
		shooting.damageTime = 0.5f;
		return hero;
	}

	static DestinationReached Marker(string name, GameObject level, bool active, float z, GameObject gm)
	{
		GameObject marker = Make(name, level, active, "destination", z);
		Box(marker, true, 2);
		marker.AddComponent<bl_MiniMapItem>();
		var reached = marker.AddComponent<DestinationReached>();
		reached.Gm = gm;
		return reached;
	}

	public static void MainGame()
	{
		GameObject gm = Make("GameManager");
		manager = gm.AddComponent<ScriptManager>();
		gm.AddComponent<AudioSource>();
		GameObject prefabs = Make("Prefabs", null, false);
		Make("Muzzle", prefabs);
		Make("Bullet", prefabs).AddComponent<Rigidbody>();
		manager.fadeObj = Make("Fade", prefabs);

		canvas = Make("Canvas");
		// The armour bar sits under an inactive ArmorBarHolder, whose activeSelf Program prints as
		// armour bar shown; the health slider starts at 1, the armour slider at the default 0.
		GameObject gameUI = Make("GameUI", canvas);
		(healthBar = Make("HealthBar", gameUI)).AddComponent<Slider>().value = 1;
		(armorBar = Make("ArmorBar", Make("ArmorBarHolder", gameUI, false))).AddComponent<Slider>();
		(bloodScreen = Make("BloodScreen", gameUI)).AddComponent<Image>().enabled = false;
		Make("BlackScreenOnSides", canvas).AddComponent<Image>().enabled = false;
		crossHair = Make("CrossHair", gameUI);
		crossHair.AddComponent<Image>();
		killText = Make("KillText", Make("KillHolder", gameUI)).AddComponent<Text>();
		manager.timeText = Make("TimeText", manager.timeTextImage = Make("TimeImage", gameUI, false)).AddComponent<Text>();
		manager.killStreakText = killText;
		manager.flyButton = Make("FlyButton", gameUI, false);
		GameObject transformBtn = Tween(Make("TransformButton", gameUI));
		manager.levelFailedContainer = Make("LevelFailed", canvas, false);
		manager.levelCompleteContainer = levelComplete = Make("LevelComplete", canvas, false);
		manager.description = Make("Description", canvas, false);
		Make("DescriptionText", manager.description).AddComponent<Text>();
		manager.gameUIContainer = gameUI;
		manager.armorHealthBar = armorBar;
		objectivePanel = Make("ObjectivePanel", canvas, false);
		Make("ObjectiveText", objectivePanel).AddComponent<Text>();
		var buttons = canvas.AddComponent<ButtonControls>();
		buttons.objectiveUI = objectivePanel;
		buttons.gameUI = gameUI;

		// CutSceneCamera, made later, is also tagged MainCamera; the stub Camera.main takes the
		// first active one in creation order, so this camera wins while both are active.
		mainCam = manager.mainCam = Make("Main Camera", null, true, "MainCamera");
		mainCam.AddComponent<Camera>();
		mainCam.AddComponent<CameraShake>();
		var follow = mainCam.AddComponent<SmoothFollow>();
		follow.distance = 4;
		follow.height = 3;
		follow.viewAngle = 10;
		(follow.yAimMin, follow.yAimMax, follow.yMin, follow.yMax) = (20, 5, 30, 0);
		Make("DestinationLight");
		GameObject joystick = manager.Joystick = Make("Joystick");
		var touch = joystick.AddComponent<TouchController>();
		touch.sticks = new[] { new TouchStick() };
		touch.touchZones = new[] { new TouchZone(), new TouchZone() };
		manager.map = Make("MiniMap");
		manager.map.AddComponent<bl_MiniMap>();

		follow.target = (human = Hero("Human", false, gm, prefabs)).transform;
		manager.player = robot = Hero("Robot", true, gm, prefabs);
		car = manager.Car = Make("Sport Coupe", null, false, "Player");
		Body(car, 2, gm).isCar = true;
		var blast = car.AddComponent<Explosion>();
		blast.explosionFx = Make("ExplosionFx", prefabs);
		blast.explosionFxSound = Make("ExplosionSound", prefabs);
		for (int i = 0; i < 7; i++)
		{
			Make("Part" + i, car);
		}

		// Level1 starts inactive, so its start point and markers run no scripts and are passed
		// over by GameObject.Find and FindGameObjectWithTag until the level is activated.
		GameObject level = Make("Level1", null, false);
		manager.levels = new[] { level };
		Make("StartPoint", level, true, "StartPoint", 10);
		DestinationReached marker = Marker("Marker", level, true, 8, gm);
		DestinationReached final = Marker("FinalMarker", level, false, 30, gm);
		final.isFinalTask = true;
		marker.nextTask = marker.Robot = robot;
		marker.objToClose = human;
		marker.objToOpen = final.gameObject;
		marker.mainCam = mainCam;
		marker.joystick = joystick;
		marker.map = manager.map;
		marker.canFade = true;

		// The enemy starts 16 units beyond the first marker, at world z 24, on the layer named AI.
		enemy = Make("Enemy", null, true, "AI", 24);
		enemy.layer = LayerMask.NameToLayer("AI");
		Body(enemy, 1, gm).enemyHealthBar = Make("EnemyHealthBar", enemy);
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<bl_MiniMapItem>();
		enemy.AddComponent<FollowPlayer>().totalTargets = new[] { robot.transform, car.transform, human.transform };

		GameObject cutSceneCam = Make("CutSceneCamera", null, true, "MainCamera");
		cutSceneCam.AddComponent<Camera>();
		cutScene = Make("CutScene");
		hint = Make("TransformHint", cutScene, false);
		var opening = cutScene.AddComponent<GameStartingCutScene>();
		opening.objUI = gameUI;
		opening.mainCam = mainCam;
		opening.robot = robot;
		opening.cutSceneObj = cutSceneCam;
		opening.humanPlayer = human;
		opening.canvasMan = canvas;
		opening.joystick = joystick;
		opening.miniMap = manager.map;
		var tutorial = cutScene.AddComponent<CreateTutorial>();
		// Host still calls Awake on a disabled script, but OnEnable, Start and Update wait until
		// it is enabled.
		tutorial.enabled = false;
		tutorial.tutorialUI = tutorialUI = Make("TutorialUI", canvas, false);
		tutorial.handImage = hand = Make("Hand", tutorialUI, false);
		tutorialText = (tutorial.description = Make("TutorialText", tutorialUI)).AddComponent<Text>();
		tutorial.readyBtn = ready = Tween(Make("Ready", tutorialUI, false));
		var finished = ready.AddComponent<TutorialFinished>();
		finished.firstLevel = level;
		finished.tutorialUI = tutorialUI;
		tutorial.joystick = joystick;
		tutorial.player = human;
		tutorial.transformerBtn = transformBtn;
	}
}
