/*
 * Tests the level flow in GameManager: destination markers for the player and the AI, the level
 * start with power-ups and settings, the level six timer, completion rewards, water, and the kill
 * counter. Outcomes are read from manager flags, PlayerPrefs, UI text and console output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void APlayerAtAMarkerHandsOverControlAndAtTheFinalOneCompletesTheLevel()
	{
		MainGame();
		var zones = Scenes.manager.Joystick.GetComponent<TouchController>().touchZones;
		// Both touch zones start hidden so the test can see the handover show them.
		zones[0].initiallyHidden = zones[1].initiallyHidden = true;
		Host.Run(0.1f);
		GameObject marker = GameObject.Find("Marker");
		Scenes.human.SetActive(true);
		Scenes.human.GetComponent<Health>().health = 70;
		// The human at the first marker at z 8 hands control to the robot. The robot takes the
		// human's 70 health, the camera, the joystick zones and the minimap target, and the light
		// moves to the final marker at z 10.
		Scenes.human.transform.position = new Vector3(0, 0, 8);
		Host.Run(1 / 30f);

		Assert.False(Scenes.human.activeSelf);
		Assert.Equal(70f, Scenes.robot.GetComponent<Health>().health);
		Assert.Equal(Scenes.robot.transform, Scenes.mainCam.GetComponent<SmoothFollow>().target);
		Assert.False(zones[0].hidden || zones[1].hidden);
		Assert.Equal(Scenes.robot, Scenes.manager.map.GetComponent<bl_MiniMap>().m_Target);
		Assert.Equal(10f, GameObject.Find("DestinationLight").transform.position.z);
		Assert.NotNull(GameObject.Find("Fade(Clone)"));
		Assert.False(marker.GetComponent<bl_MiniMapItem>().onMap);
		// The marker leaves the minimap at once and is destroyed within a second.
		Host.Run(1f);
		Assert.False(marker);

		Scenes.robot.transform.position = new Vector3(0, 0, 30);
		Host.Run(1 / 30f);
		Assert.True(Scenes.manager.levelcomplete);
	}

	[Fact]
	public void AnAIAtAMarkerIsRetargetedAndAtTheFinalOneFailsTheLevel()
	{
		MainGame();
		Host.Run(0.1f);
		DestinationReached marker = GameObject.Find("Marker").GetComponent<DestinationReached>();
		DestinationReached final = marker.objToOpen.GetComponent<DestinationReached>();
		// Both markers accept AIs, and reaching the first one activates the final marker.
		marker.canAiTrigger = final.canAiTrigger = true;
		marker.nextTask = final.gameObject;
		var follow = Scenes.enemy.GetComponent<FollowPlayer>();
		Scenes.enemy.transform.position = new Vector3(0, 0, 8);
		Host.Run(1 / 30f);
		Assert.True(final.gameObject.activeSelf && follow.canFollowPlayer);
		// The enemy keeps chasing the robot through 5.8 s. By 6.2 s it stops following and heads
		// for the final marker with a range of 1.
		Host.Run(5.8f);
		Assert.Equal(Scenes.robot.transform, follow.target);
		Host.Run(0.4f);
		Assert.Equal((false, 1f, final.transform), (follow.canFollowPlayer, follow.playerRange, follow.target));
		Assert.False(Scenes.manager.levelfailed);
		Scenes.enemy.transform.position = new Vector3(0, 0, 30);
		Host.Run(1 / 30f);
		Assert.True(Scenes.manager.levelfailed);
	}

	[Fact]
	public void TheLevelStartsWithItsPowerUpsPointsAndTargets()
	{
		MainGame();
		// Each power-up adds its bonus: health 130, armour 50 on both robot and car, and damage
		// 45. The armour bar shows full.
		foreach (string powerUp in new[] { "Health", "Damage", "Armor" })
		{
			PlayerPrefs.SetInt("Powerup" + powerUp, 1);
		}
		// With music and high graphics off, the quality level is 0 and the manager's music is
		// stopped even though it was just started.
		PlayerPrefs.SetInt("BGMusic", 0);
		PlayerPrefs.SetInt("HighGraphics", 0);
		Scenes.manager.GetComponent<AudioSource>().Play();
		Host.Run(0.1f);

		Health robot = Scenes.robot.GetComponent<Health>();
		Assert.Equal((130f, 50f, 50f), (robot.health, robot.armorHealth, Scenes.car.GetComponent<Health>().armorHealth));
		Assert.Equal(45f, Scenes.robot.GetComponent<ShootingScript>().damageAmt);
		Assert.True(Scenes.armorBar.transform.parent.gameObject.activeSelf);
		Assert.Equal(1f, Scenes.armorBar.GetComponent<Slider>().value);
		Assert.True(Scenes.manager.levels[0].activeSelf);
		Assert.Equal(new[] { "Marker", "FinalMarker" }, Scenes.manager.destinations.ConvertAll(d => d.name));
		Assert.Equal(8f, GameObject.Find("DestinationLight").transform.position.z);
		Assert.Equal(10f, Scenes.robot.transform.position.z);
		Assert.Equal(3, Scenes.manager.totalKillCount);
		Assert.False(Scenes.manager.flyButton.activeSelf);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.False(Scenes.manager.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("0 / 3", Scenes.killText.text);

		// Calling StartLevel again must not duplicate the two destinations.
		Scenes.manager.StartLevel();
		Assert.Equal(2, Scenes.manager.destinations.Count);
	}

	[Fact]
	public void TheLevelSixTimerCountsDownAtHalfHealthAndFailsOnceAtZero()
	{
		MainGame(6);
		Host.Run(0.1f);
		// Level six starts the robot at half health, and shows the timer and the fly button.
		Assert.Equal(50f, Scenes.robot.GetComponent<Health>().health);
		Assert.Equal(0.5f, Scenes.healthBar.GetComponent<Slider>().value);
		Assert.True(Scenes.manager.timeTextImage.activeSelf && Scenes.manager.flyButton.activeSelf);
		Host.Run(1.5f);
		// 1.5 s into what the display implies is a two-minute timer, "1 : 58" shows seconds
		// without zero padding, which is why zero reads "0 : 0".
		Assert.Equal("1 : 58", Scenes.manager.timeText.text);

		Scenes.manager.time = 0.5f;
		Host.Run(1f);
		Assert.Equal("0 : 0", Scenes.manager.timeText.text);
		// The level fails once the timer reaches zero, and "level failed" is printed only once.
		Host.Run(1f);
		Assert.True(Scenes.manager.levelfailed);
		Assert.Equal(1, Count(Printed, "level failed"));
	}

	[Fact]
	public void ACompletedLevelShowsTheResultPaysCoinsAndUnlocksOnlyFromTheHighestLevel()
	{
		MainGame();
		Scenes.manager.levelResultSound = new AudioClip();
		Host.Run(0.1f);
		Scenes.manager.LevelComplete();
		Assert.Equal(RigidbodyConstraints.FreezeAll, Scenes.car.GetComponent<Rigidbody>().constraints);
		Assert.False(Scenes.car.transform.GetChild(6).gameObject.activeSelf);
		// Each completion pays 30 coins. From level 1, unlocked levels go from 1 to 2, and the
		// repeat call below pays again but leaves the unlock at 2.
		Assert.Equal((30, 2), (PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("UnlockedLevels")));
		Assert.Contains("interstitial asked at 4", Printed);
		// The result panel appears between 1.9 s and 2.1 s. Then the game UI and map hide, time
		// stops, and the result clip plays.
		Host.Run(1.9f);
		Assert.False(Scenes.levelComplete.activeSelf);
		Host.Run(0.2f);
		Assert.True(Scenes.levelComplete.activeSelf);
		Assert.False(Scenes.manager.gameUIContainer.activeSelf || Scenes.manager.map.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		AudioSource music = Scenes.manager.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip == Scenes.manager.levelResultSound);

		Scenes.manager.LevelComplete();
		Assert.Equal((60, 2), (PlayerPrefs.GetInt("TotalCoins"), PlayerPrefs.GetInt("UnlockedLevels")));
	}

	[Fact]
	public void TouchingWaterFailsTheLevel()
	{
		MainGame();
		Scenes.car.SetActive(true);
		Scenes.car.AddComponent<OutSideEnvironment>();
		Host.Run(0.1f);
		// The car touching a Water trigger fails the level.
		Trigger("Water", "Water", Scenes.car.transform.position);
		Host.Run(1 / 30f);
		Assert.True(Scenes.manager.levelfailed);
	}

	[Fact]
	public void TheKillCounterShowsKillsOfTheTargetAndHidesWithoutOne()
	{
		MainGame();
		Host.Run(1.1f);
		Scenes.enemy.GetComponent<ApplyDamageScript>().ApplyDamage(100);
		Host.Run(1 / 30f);
		// One kill out of the three needed reads "1 / 3".
		Assert.Equal("1 / 3", Scenes.killText.text);

		Host.Clear();
		// At level 11 the kill counter's parent is hidden, because that level has no kill target.
		MainGame(11);
		Host.Run(0.1f);
		Assert.False(Scenes.killText.transform.parent.gameObject.activeSelf);
	}
}
