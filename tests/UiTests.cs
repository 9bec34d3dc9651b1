/*
 * Drives the game's UI scripts through timed play in xUnit tests: each test builds a scene through
 * Scenes or MainGame, advances time with Host.Run, and checks panels, time scale, texts and saved
 * PlayerPrefs at set moments. Times passed to Host.Run add up, so each assertion belongs to the
 * total elapsed so far. Settings and components are assigned before the first Run, so the scripts
 * see them from the start. Host.Clear resets the scene, which lets one test run two setups in
 * turn.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
	[Fact]
	public void TheOpeningCutsceneHandsThePausedGameToTheHumanAfterSixSeconds()
	{
		Scenes.MainGame();
		Host.Run(0.1f);
		Assert.False(Scenes.robot.activeSelf || Scenes.mainCam.activeSelf || Scenes.manager.gameUIContainer.activeSelf);
		Host.Run(5.8f);
		Assert.False(Scenes.objectivePanel.activeSelf);
		// The last 0.2 s brings the total to 6.1 s, just past the handover; at 5.9 s the objective
		// panel is still hidden.
		Host.Run(0.2f);

		Assert.True(Scenes.manager.gameUIContainer.activeSelf && Scenes.objectivePanel.activeSelf);
		// The game is handed over paused: time scale stays 0 until the objective is confirmed.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Scenes.human.activeSelf && Scenes.mainCam.activeSelf);
		Assert.Equal(Scenes.human.transform, Scenes.mainCam.GetComponent<SmoothFollow>().target);
		Assert.Equal(Scenes.human, Scenes.manager.map.GetComponent<bl_MiniMap>().m_Target);
		Assert.True(Scenes.cutScene.GetComponent<CreateTutorial>().enabled);
		Assert.Null(GameObject.Find("CutSceneCamera"));
	}

	[Fact]
	public void AnInstructionPausesTheGameUntilTheObjectiveButtonIsPressed()
	{
		MainGame();
		// The instruction's UI references are set before any time passes, because its first frame
		// already uses them.
		var instruction = Scenes.Make("Instruction").AddComponent<CreateInstruction>();
		instruction.gameUI = Scenes.manager.gameUIContainer;
		instruction.objectiveUI = Scenes.objectivePanel;
		instruction.objectiveText = Scenes.objectivePanel.transform.GetChild(0).gameObject;
		Host.Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Scenes.objectivePanel.activeSelf && !instruction.gameUI.activeSelf);
		Assert.StartsWith("Dont make these kind of monsters", instruction.objectiveText.GetComponent<Text>().text);

		// Pressing the objective button is what restores time scale 1 and swaps the objective
		// panel for the game UI.
		Scenes.canvas.GetComponent<ButtonControls>().ObjectiveOkPressed();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(!Scenes.objectivePanel.activeSelf && instruction.gameUI.activeSelf);
	}

	[Fact]
	public void TheFirstRunPlaysTheTutorialToReady()
	{
		MainGame();
		var tutorial = Scenes.cutScene.GetComponent<CreateTutorial>();
		tutorial.enabled = true;
		var touch = Scenes.manager.Joystick.GetComponent<TouchController>();
		// Cumulative checkpoints are 3, 8, 15, 22 and 26 s; each step of the tutorial text is
		// checked between them.
		Host.Run(3f);
		Assert.True(Scenes.tutorialUI.activeSelf && Scenes.hand.activeSelf && touch.sticks[0].hidden && touch.touchZones[1].hidden);
		Assert.False(tutorial.transformerBtn.activeSelf);
		Host.Run(5f);
		Assert.False(Scenes.hand.activeSelf || touch.sticks[0].hidden);
		Assert.Equal("Move around in city.", Scenes.tutorialText.text);
		Host.Run(7f);
		Assert.Equal("Attack.Hold for combo in robot attire.", Scenes.tutorialText.text);
		Assert.False(touch.touchZones[0].hidden);
		// The attack zone is shown at a released scale of 1.3 to draw attention, and later steps
		// return zones to 1.
		Assert.Equal(1.3f, touch.touchZones[0].releasedScale);
		Host.Run(7f);
		Assert.StartsWith("Change Combat state", Scenes.tutorialText.text);
		Assert.False(Scenes.ready.activeSelf);
		Host.Run(4f);
		Assert.Equal((1f, ""), (touch.touchZones[1].releasedScale, Scenes.tutorialText.text));
		Assert.True(Scenes.ready.activeSelf && Scenes.ready.GetComponent<TweenScale>().enabled);

		// Finishing the tutorial stores TutorialDone = 1 and opens the first level, so later runs
		// take the short path.
		Scenes.ready.GetComponent<TutorialFinished>().PlayGame();
		Assert.False(Scenes.tutorialUI.activeSelf);
		Assert.True(Scenes.manager.levels[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
	}

	[Fact]
	public void ALaterRunShowsTheTransformHintOrTheFirstChild()
	{
		MainGame();
		PlayerPrefs.SetInt("TutorialDone", 1);
		var tutorial = Scenes.cutScene.GetComponent<CreateTutorial>();
		(tutorial.enabled, tutorial.canShowTransformButton, tutorial.count) = (true, true, 1);
		Host.Run(0.1f);
		Assert.True(Scenes.tutorialUI.activeSelf && tutorial.transformerBtn.GetComponent<TweenScale>().enabled);
		Assert.Equal("Activate flying power and travel across cities.", Scenes.tutorialText.text);
		Assert.False(Scenes.hand.activeSelf);
		Host.Run(5f);
		Assert.False(Scenes.tutorialUI.activeSelf || tutorial.transformerBtn.GetComponent<TweenScale>().enabled);

		// The second setup uses canDisableButtons instead, which shows the hint and hides the
		// transformer button and zone 1.
		Host.Clear();
		MainGame();
		PlayerPrefs.SetInt("TutorialDone", 1);
		tutorial = Scenes.cutScene.GetComponent<CreateTutorial>();
		(tutorial.enabled, tutorial.canDisableButtons) = (true, true);
		Host.Run(0.1f);
		Assert.True(Scenes.hint.activeSelf && !tutorial.transformerBtn.activeSelf && !Scenes.tutorialUI.activeSelf);
		Assert.True(Scenes.manager.Joystick.GetComponent<TouchController>().touchZones[1].hidden);
	}

	[Fact]
	public void TheLevelSixCutsceneCirclesTheCameraThenShowsTheObjectives()
	{
		MainGame();
		var circle = Scenes.mainCam.AddComponent<RotateCameraEffect>();
		(circle.enabled, circle.totalRotationVal) = (false, 90);
		GameObject scene = Scenes.Make("Level6CutScene");
		scene.AddComponent<AudioSource>().Play();
		var cut = scene.AddComponent<Level6CutScene>();
		(cut.objUI, cut.mainCam, cut.canvasMan) = (Scenes.manager.gameUIContainer, Scenes.mainCam, Scenes.canvas);
		(cut.electricShock, cut.enemyGen) = (Scenes.Make("ElectricShock"), Scenes.Make("EnemyGenerator", null, false));
		Host.Run(3f);
		var follow = Scenes.mainCam.GetComponent<SmoothFollow>();
		Assert.False(cut.objUI.activeSelf);
		Assert.InRange(follow.angle, 60, 100);
		Assert.Equal(Scenes.robot.transform, cut.electricShock.transform.parent);
		// At 6.1 s in total the cutscene has ended: rotation off, angle back to 0, game paused,
		// objectives and enemy generator on, audio stopped.
		Host.Run(3.1f);

		Assert.False(circle.enabled);
		Assert.Equal((0f, 0f), (Time.timeScale, follow.angle));
		Assert.True(cut.objUI.activeSelf && Scenes.objectivePanel.activeSelf && cut.enemyGen.activeSelf);
		Assert.False(scene.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void AnObjectComesOnAfterItsTimeWithAFade()
	{
		MainGame();
		var timed = Scenes.Make("Timed").AddComponent<ObjectTimelyActivation>();
		(timed.objectToActivate, timed.GM, timed.time) = (Scenes.Make("Late", null, false), Scenes.manager.gameObject, 2);
		// With time set to 2, the object is still off at 1.9 s and on at 2.1 s, when a Fade clone
		// also appears.
		Host.Run(1.9f);
		Assert.False(timed.objectToActivate.activeSelf);
		Host.Run(0.2f);
		Assert.True(timed.objectToActivate.activeSelf);
		Assert.NotNull(GameObject.Find("Fade(Clone)"));
	}

	[Fact]
	public void TheShopSellsPowerUpsForCoinsAndStartsTheGame()
	{
		// Level 4 with 40 coins; opening the shop resets PowerupHealth from 1 to 0 and shows the
		// one-power-up warning in red.
		PlayerPrefs.SetInt("level", 4);
		PlayerPrefs.SetInt("TotalCoins", 40);
		PlayerPrefs.SetInt("PowerupHealth", 1);
		Scenes.Shop();
		Host.Run(0.1f);
		PowerUpHandlerScript shop = Scenes.shop;
		Assert.Equal(0, PlayerPrefs.GetInt("PowerupHealth"));
		Assert.Equal("Buy atleast one of them to clear the level easily!", shop.powerUpWarningText.text);
		Assert.Equal(Color.red, shop.powerUpWarningText.color);
		Assert.Equal("40", shop.coinsText.text);

		// Damage costs 30, so 40 coins drop to 10, PowerupDamage becomes 1, and the back button is
		// hidden.
		shop.Purchase("Damage 30 2");
		Assert.Equal(("10", 10, 1), (shop.coinsText.text, PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("PowerupDamage")));
		Assert.False(shop.backBtn.activeSelf || shop.powerUpBtns[1].transform.GetChild(0).gameObject.activeSelf);
		Assert.True(shop.powerUpBtns[1].GetComponent<TweenScale>().enabled);
		// Armor also costs 30 but only 10 coins remain, so the warning panel opens and nothing is
		// spent or stored.
		shop.Purchase("Armor 30 3");
		Assert.True(shop.warningPanel.activeSelf);
		Assert.Equal((10, 0), (shop.totalCoins, PlayerPrefs.GetInt("PowerupArmor")));
		shop.OkPressed();
		Assert.False(shop.warningPanel.activeSelf);

		shop.WatchRewardedVideo();
		Assert.Contains("rewarded video asked at 6", Printed);
		// LevelSelect is not registered with Host, so the load fails and the shop object stays
		// alive.
		shop.BacktoLevelSelect();
		Host.Run(0.1f);
		Assert.Contains("'LevelSelect' couldn't be loaded", Printed);
		Assert.True(shop);

		// Registering MainGame lets StartGame's load succeed; loadTime 5 means the swap happens
		// after 5 s.
		Host.Register("MainGame", Scenes.MainGame);
		Host.loadTime = 5;
		PlayerPrefs.SetInt("level", 1);
		shop.StartGame();
		Assert.True(shop.loading.activeSelf);
		// At 4.1 s the car has turned into the robot through the carToR trigger; by 6.1 s the shop
		// is gone and the game manager exists.
		Host.Run(4.1f);
		Assert.True(shop.Robot.activeSelf && !shop.car.activeSelf);
		Assert.Contains("carToR", shop.Robot.GetComponent<Animator>().triggers);
		Host.Run(2f);
		Assert.False(shop);
		Assert.True(Scenes.manager);
	}

	[Theory]
	[InlineData(2, "No powerup is needed for that level.")]
	[InlineData(6, "Buy atleast two of them to clear the level easily!")]
	public void TheShopWarnsByLevel(int level, string warning)
	{
		// The warning text depends on the saved level: 2 needs none, 4 needs one, and 6 needs two.
		PlayerPrefs.SetInt("level", level);
		Scenes.Shop();
		Host.Run(0.1f);
		Assert.Equal(warning, Scenes.shop.powerUpWarningText.text);
	}
}
