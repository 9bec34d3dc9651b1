/*
 * Tests the hero controls and camera: touch axes turn and move the hero, and the fire buttons set
 * attack flags and toggle the aimed stance. It also covers shooting with ShootingScript, the
 * sensitivity slider, SmoothFollow placement and pitch, and CameraShake. Input is driven through
 * the CFInput axes and held buttons, which GameTest clears before each test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : GameTest
{
	[Fact]
	public void TouchesTurnAndMoveTheHeroSetAttacksAndToggleTheShootingStance()
	{
		MainGame();
		var hero = Scenes.robot.GetComponent<HeroCtrl>();
		// Mouse X at 1 for one second turns the hero 90 degrees. Forward is then +x, so Vertical 1
		// for one second moves it 5 along x.
		CFInput.axes["Mouse X"] = 1;
		Host.Run(1f);
		CFInput.axes["Mouse X"] = 0;
		Assert.Equal(90f, Scenes.robot.transform.eulerAngles.y, 0);
		CFInput.axes["Vertical"] = 1;
		Host.Run(1f);
		Assert.Equal(5f, Scenes.robot.transform.position.x, 1);

		// On the first frame Fire1 sets both the down flag and the held flag. From the next frame
		// only the held flag stays set, and the crosshair stays hidden.
		CFInput.heldButtons.Add("Fire1");
		Host.Run(1 / 30f);
		Assert.True(hero.doAtk1Down && hero.doAtk1);
		Host.Run(1 / 30f);
		Assert.True(!hero.doAtk1Down && hero.doAtk1);
		Assert.False(Scenes.crossHair.activeSelf);

		CFInput.heldButtons.Add("Fire2");
		Host.Run(0.5f);
		Assert.True(hero.isAimed && Scenes.crossHair.activeSelf);
		// Releasing and pressing Fire2 again toggles the aimed stance off and hides the crosshair.
		CFInput.heldButtons.Remove("Fire2");
		Host.Run(1 / 30f);
		CFInput.heldButtons.Add("Fire2");
		Host.Run(1 / 30f);
		Assert.False(hero.isAimed || Scenes.crossHair.activeSelf);
	}

	[Fact]
	public void ShootingThroughTheScreenCentreDamagesALiveAIOncePerDamageTime()
	{
		MainGame();
		// After aiming 3.2 s and firing 1.3 s, the enemy in the screen centre drops to 50. The
		// crosshair turns red, and a muzzle clone appears under the robot along with a bullet
		// moving +z.
		Scenes.mainCam.GetComponent<SmoothFollow>().target = Scenes.robot.transform;
		CFInput.heldButtons.Add("Fire2");
		Host.Run(3.2f);
		CFInput.heldButtons.Add("Fire1");
		Host.Run(1.3f);
		var crossHair = Scenes.crossHair.GetComponent<Image>();

		Assert.Equal(50f, Scenes.enemy.GetComponent<Health>().health);
		Assert.Equal(Color.red, crossHair.color);
		Assert.NotNull(Scenes.robot.transform.FindChild("Muzzle(Clone)"));
		Assert.True(GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>().velocity.z > 0);

		// A dead AI takes no damage, and the crosshair keeps whatever colour it had.
		Scenes.enemy.GetComponent<Health>().die = true;
		crossHair.color = Color.white;
		Host.Run(1f);
		Assert.Equal(Color.white, crossHair.color);
		Assert.Equal(50f, Scenes.enemy.GetComponent<Health>().health);

		Scenes.enemy.GetComponent<Health>().die = false;
		// With the enemy moved to z 40 and its chase off, nothing live sits under the centre, so
		// the crosshair resets to white.
		Scenes.enemy.transform.position = new Vector3(0, 0, 40);
		Scenes.enemy.GetComponent<FollowPlayer>().enabled = false;
		crossHair.color = Color.red;
		Host.Run(0.1f);
		Assert.Equal(Color.white, crossHair.color);
	}

	[Fact]
	public void ShootingAtATargetDamagesAPlayerAimsLowerAtTheCarAndSkipsTheDead()
	{
		MainGame();
		Scenes.car.SetActive(true);
		var gun = Scenes.enemy.AddComponent<ShootingScript>();
		Scenes.enemy.GetComponent<FollowPlayer>().enabled = false;
		GameObject origin = Scenes.Make("GunOrigin", Scenes.enemy);
		origin.transform.localPosition = new Vector3(0, 3, 0);
		gun.rayOrigin = origin.transform;
		gun.muzzlePoints = new[] { origin.transform };
		gun.muzzle = gun.Bullet = Scenes.Make("Shot", null, false);
		gun.damageAmt = 10;
		gun.shootingRange = 20;
		gun.damageTime = 0.05f;
		Host.Run(1.1f);
		Health robot = Scenes.robot.GetComponent<Health>(), car = Scenes.car.GetComponent<Health>();

		// With the origin 3 up, five shots at each target leave the robot at full health while
		// hitting the car, which is 18 along z, inside the 20 range.
		Scenes.car.transform.position = new Vector3(0, 0, 18);
		for (int i = 0; i < 5; i++)
		{
			gun.DoShooting(Scenes.robot.transform);
			gun.DoShooting(Scenes.car.transform);
		}
		Assert.Equal(100f, robot.health);
		Assert.True(car.health < 100f);

		float left = car.health;
		car.die = true;
		for (int i = 0; i < 5; i++)
		{
			gun.DoShooting(Scenes.car.transform);
		}
		Assert.Equal(left, car.health);

		Scenes.car.transform.position = new Vector3(0, 0, 40);
		// Lowering the origin to 1 up lets the shots reach the robot.
		origin.transform.localPosition = new Vector3(0, 1, 0);
		for (int i = 0; i < 5; i++)
		{
			gun.DoShooting(Scenes.robot.transform);
		}
		Assert.True(robot.health < 100f);
	}

	[Fact]
	public void SensitivityIsReadIntoBothFormsAndSavedFloored()
	{
		MainGame();
		var handler = Scenes.Make("Sensitivity").AddComponent<SensitivityHandler>();
		var slider = handler.gameObject.AddComponent<Slider>();
		handler.robot = Scenes.robot.GetComponent<HeroCtrl>();
		handler.player = Scenes.human.GetComponent<HeroCtrl>();
		handler.robot.rotSpeed = handler.player.rotSpeed = 0;
		Host.Run(0.1f);
		// Start reads the stored sensitivity of 90 into both hero speeds and the slider.
		Assert.Equal((90f, 90f, 90f), (handler.robot.rotSpeed, handler.player.rotSpeed, slider.value));

		// 120.7 is floored to 120 before it is applied and saved under "PlayerRotation".
		slider.value = 120.7f;
		handler.SetSensitivity();
		Assert.Equal((120f, 120f, 120f), (handler.robot.rotSpeed, handler.player.rotSpeed, PlayerPrefs.GetFloat("PlayerRotation")));
	}

	[Fact]
	public void TheCameraFollowsBehindAndPitchesInsideTheStanceRange()
	{
		MainGame();
		var follow = Scenes.mainCam.GetComponent<SmoothFollow>();
		follow.target = Scenes.robot.transform;
		Host.Run(4f);
		Vector3 cam = Scenes.mainCam.transform.position;
		// The camera settles 4 units behind the robot's z 10, at height 3, pitched 10 degrees
		// down.
		Assert.Equal(6f, cam.z, 1);
		Assert.Equal(3f, cam.y, 1);
		Assert.Equal(10f, Scenes.mainCam.transform.eulerAngles.x, 1);

		CFInput.heldButtons.Add("Fire2");
		Host.Run(0.1f);
		CFInput.heldButtons.Clear();
		// Each Fire2 press toggles the stance, and Mouse Y drives the view angle to a
		// stance-dependent limit. The asserts expect 5, then 30, then 20.
		CFInput.axes["Mouse Y"] = 1;
		Host.Run(1f);
		Assert.Equal(5f, follow.viewAngle);
		CFInput.heldButtons.Add("Fire2");
		CFInput.axes["Mouse Y"] = -1;
		Host.Run(1f);
		Assert.Equal(30f, follow.viewAngle);
		CFInput.heldButtons.Clear();
		Host.Run(0.1f);
		CFInput.heldButtons.Add("Fire2");
		Host.Run(1f);
		Assert.Equal(20f, follow.viewAngle);

		// Shaking starts within 0.55 s and ends within a further 0.5 s.
		follow.canShake = true;
		Host.Run(0.55f);
		Assert.True(follow.shakeNow);
		Host.Run(0.5f);
		Assert.False(follow.shakeNow);
	}

	[Fact]
	public void TheCameraJittersWhileTheShakeRunsDown()
	{
		GameObject cam = Scenes.Make("Camera");
		var shake = cam.AddComponent<CameraShake>();
		Host.Run(0.1f);
		shake.shakeDuration = 0.5f;
		Host.Run(0.1f);
		// While shakeDuration is positive the local position jitters. Once it has run down to 0,
		// the position returns to zero.
		Assert.NotEqual(Vector3.zero, cam.transform.localPosition);
		Host.Run(1f);
		Assert.Equal(0f, shake.shakeDuration);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
	}
}
