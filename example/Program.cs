/*
 * Plays one scripted session headlessly: registers both scene builders with Host, loads the shop,
 * then alternates Host.Run, which advances round(seconds × 30) frames, with CFInput changes, and
 * prints what it reads back. Each read of Scenes waits for a Run after the matching load, since
 * Host runs a builder only at the end of a frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: registers the scenes, runs frames and plays a user's touches, printing what it reads back.
public static class Program
{
	static void Step(string text) => System.Console.WriteLine(">> " + text);

	/// <summary>
	/// Hold("Vertical", 1.4f) plays 42 frames; at HeroCtrl's moveSpeed of 5 and time scale 1, that
	/// is 7 units forward if the axis reads 1.
	/// </summary>
	static void Hold(string axis, float seconds)
	{
		CFInput.axes[axis] = 1;
		Host.Run(seconds);
		CFInput.axes[axis] = 0;
	}

	public static void Main()
	{
		Host.Register("PowerUps", Scenes.Shop);
		Host.Register("MainGame", Scenes.MainGame);
		// LoadSceneAsync waits this many seconds of scaled time; LoadScene ignores it.
		Host.loadTime = 5;
		SceneManager.LoadScene("PowerUps");
		// Three frames; the PowerUps builder runs at the end of the first, which fills
		// Scenes.shop.
		Host.Run(0.1f);
		PowerUpHandlerScript shop = Scenes.shop;
		Step($"shop: warning \"{shop.powerUpWarningText.text}\", coins {shop.coinsText.text}");
		shop.Purchase("Health 30 1");
		Step($"buy Health for 30: coins {shop.coinsText.text}, warning panel shown {shop.warningPanel.activeSelf}, Back shown {shop.backBtn.activeSelf}");
		if (shop.warningPanel.activeSelf)
		{
			shop.OkPressed();
			Step($"OK: warning panel shown {shop.warningPanel.activeSelf}");
		}
		shop.StartGame();
		// 123 frames, short of the five-second loadTime; the 2 seconds after it bring the total to
		// 183 frames, past it.
		Host.Run(4.1f);
		Step($"Start: loading shown {shop.loading.activeSelf}, car shown {shop.car.activeSelf}, robot shown {shop.Robot.activeSelf}");
		Host.Run(2f);
		Health robotHealth = Scenes.robot.GetComponent<Health>();
		Step($"MainGame loaded: level {Scenes.manager.level}, robot health {robotHealth.health}, armour bar shown {Scenes.armorBar.transform.parent.gameObject.activeSelf}");

		Host.Run(6f);
		Step($"cutscene over: objectives shown {Scenes.objectivePanel.activeSelf}, time scale {Time.timeScale}, human shown {Scenes.human.activeSelf}");
		// Host scales each frame's deltaTime by Time.timeScale, so at 0 movement, coroutine waits
		// and pending loads stop; this call sets it to 1.
		Scenes.canvas.GetComponent<ButtonControls>().ObjectiveOkPressed();
		Host.Run(0.1f);
		Step($"objective button: objectives shown {Scenes.objectivePanel.activeSelf}, time scale {Time.timeScale}");

		if (Scenes.tutorialUI.activeSelf)
		{
			Step($"tutorial: hand shown {Scenes.hand.activeSelf}");
			Host.Run(6f);
			Step($"tutorial: \"{Scenes.tutorialText.text}\"");
			for (int i = 0; i < 2; i++)
			{
				Host.Run(i == 0 ? 6.2f : 7.2f);
				Step($"tutorial: \"{Scenes.tutorialText.text}\"");
			}
			Host.Run(6.5f);
			Step($"tutorial: Ready shown {Scenes.ready.activeSelf}");
			Scenes.ready.GetComponent<TutorialFinished>().PlayGame();
			Step($"Ready: tutorial shown {Scenes.tutorialUI.activeSelf}, TutorialDone {PlayerPrefs.GetInt("TutorialDone", 0)}");
		}
		else
		{
			Step($"tutorial skipped (done before): hint shown {Scenes.hint.activeSelf}");
		}

		Hold("Vertical", 1.4f);
		Step($"walk to the marker: human shown {Scenes.human.activeSelf}, robot shown {Scenes.robot.activeSelf} at {Scenes.robot.transform.position}");
		Host.Run(3f);
		Step($"enemy comes: {Vector3.Distance(Scenes.enemy.transform.position, Scenes.robot.transform.position):0.0} away");
		// Held for one frame: HeroCtrl toggles aiming only on the frame Fire2 goes down.
		CFInput.heldButtons.Add("Fire2");
		Host.Run(1 / 30f);
		CFInput.heldButtons.Remove("Fire2");
		Step($"aim: crosshair shown {Scenes.crossHair.activeSelf}");
		CFInput.heldButtons.Add("Fire1");
		Health enemy = Scenes.enemy.GetComponent<Health>();
		for (int i = 0; i < 150 && !enemy.die; i++)
		{
			Host.Run(1 / 30f);
		}
		CFInput.heldButtons.Remove("Fire1");
		Host.Run(0.1f);
		Step($"fire: enemy health {enemy.health}, dead {enemy.die}, crosshair {Scenes.crossHair.GetComponent<Image>().color}, kills \"{Scenes.killText.text}\"");
		Hold("Vertical", 4f);
		Host.Run(2.5f);
		Step($"final marker: level complete shown {Scenes.levelComplete.activeSelf}, time scale {Time.timeScale}, coins {PlayerPrefs.GetInt("TotalCoins", 0)}, unlocked levels {PlayerPrefs.GetInt("UnlockedLevels", 1)}");
	}
}
