/*
 * Tests enemy behaviour: EnemyShooting gunmen, FollowPlayer chasing, and GenerateEnemies waves.
 * Gunman builds a shooter at z 20 with its own body, ragdoll bone, muzzle and bullet template,
 * after disabling the scene's default enemy. The tests then run the host clock and read health,
 * animator state, camera and kill counts.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : GameTest
{
	/// <summary>
	/// The 1 by 4 by 1 box gives the gunman a tall body. The child bone has its own Rigidbody so
	/// its kinematic flag can be checked after death. The ray origin doubles as the muzzle, 1 unit
	/// up.
	/// </summary>
	static EnemyShooting Gunman()
	{
		Scenes.enemy.SetActive(false);
		GameObject g = Scenes.Make("Gunman", null, true, "AI", 20);
		g.AddComponent<Rigidbody>();
		g.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
		g.AddComponent<SphereCollider>();
		g.AddComponent<NavMeshAgent>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Animator>().states["shoot"] = "rifle_shoot";
		GameObject bone = Scenes.Make("Bone", g);
		bone.AddComponent<Rigidbody>();
		bone.AddComponent<SphereCollider>();
		var gun = g.AddComponent<EnemyShooting>();
		gun.GameManager = Scenes.manager.gameObject;
		gun.rayOrigin = gun.muzzlePoint = Scenes.Make("Muzzle", g).transform;
		gun.rayOrigin.localPosition = new Vector3(0, 1, 0);
		(gun.muzzle = Scenes.Make("MuzzleFlash", g)).AddComponent<Renderer>();
		(gun.bullet = Scenes.Make("Shot", null, true, "Untagged", 1000)).AddComponent<Rigidbody>();
		gun.bloodObj = Scenes.Make("Blood", null, false);
		gun.incomingEffect = Scenes.Make("Incoming", null, false);
		gun.mainCam = Scenes.mainCam;
		return gun;
	}

	[Fact]
	public void AGunmanInRangeShootsThePlayerOnceInTheShootState()
	{
		MainGame();
		EnemyShooting gun = Gunman();
		Host.Run(1.5f);
		// One hit of 2 in 1.5 s. The gunman at z 20 faces the robot at its start z 10, so the shot
		// flies toward -z.
		Assert.Equal(98f, Scenes.robot.GetComponent<Health>().health);
		Assert.True(gun.enemySpotted);
		Assert.True(GameObject.Find("Shot(Clone)").GetComponent<Rigidbody>().velocity.z < 0);

		// A range of 5 is less than the 10 units to the robot, so shooting stops and health stays
		// at 98.
		gun.range = 5;
		Host.Run(1.5f);
		Assert.False(gun.GetComponent<Animator>().GetBool("shoot"));
		Assert.Equal(98f, Scenes.robot.GetComponent<Health>().health);
	}

	[Fact]
	public void FromLevelFiveGunmenHitHarderAndSlower()
	{
		// At level 7 a shot costs 4. The second shot lands between 2.2 s and 2.7 s, taking health
		// from 96 to 92.
		MainGame(7);
		Gunman();
		Host.Run(1.5f);
		Assert.Equal(96f, Scenes.robot.GetComponent<Health>().health);
		Host.Run(0.7f);
		Assert.Equal(96f, Scenes.robot.GetComponent<Health>().health);
		Host.Run(0.5f);
		Assert.Equal(92f, Scenes.robot.GetComponent<Health>().health);
	}

	[Fact]
	public void HandHitsCountOnlyWhileTheHeroAttacks()
	{
		MainGame();
		EnemyShooting gun = Gunman();
		gun.range = 0;
		Host.Run(0.1f);
		// With range 0 the gunman never shoots. The hand touching it while the hero is not
		// attacking does nothing.
		GameObject hand = Trigger("Hand", "PlayerHand", new Vector3(0, 1.5f, 20));
		Host.Run(0.1f);
		Assert.Equal(100f, gun.health);

		// The stub physics only sends enter for pairs that were not touching last step.
		// Deactivating the hand drops the pair, so re-enabling it gives a fresh enter while Fire1
		// is held. That enter costs 10 and fires "attacked".
		hand.SetActive(false);
		CFInput.heldButtons.Add("Fire1");
		Host.Run(0.1f);
		hand.SetActive(true);
		Host.Run(1 / 30f);
		Assert.Equal(90f, gun.health);
		Assert.Contains("attacked", gun.GetComponent<Animator>().triggers);
	}

	[Fact]
	public void TheLastGunmanKillPlaysTheCameraShotThenCompletesTheLevel()
	{
		MainGame();
		EnemyShooting gun = Gunman();
		EnemyShooting extra = Gunman();
		gun.range = extra.range = 0;
		Host.Run(0.1f);
		// With 2 kills preset, two more deaths bring killCount to 4.
		Scenes.manager.killCount = 2;
		gun.SendMessage("ApplyDamage", 100f, SendMessageOptions.DontRequireReceiver);
		extra.SendMessage("ApplyDamage", 100f, SendMessageOptions.DontRequireReceiver);
		Host.Run(0.6f);

		Assert.True(gun.die);
		Assert.True(gun.GetComponent<AudioSource>().isPlaying);
		Assert.False(gun.transform.FindChild("Bone").GetComponent<Rigidbody>().isKinematic);
		Assert.False(gun.muzzle.GetComponent<Renderer>().enabled);
		Assert.Equal(4, Scenes.manager.killCount);
		var follow = Scenes.mainCam.GetComponent<SmoothFollow>();
		// The last kill slows time to 0.6 and points the camera at the dead gunman from angle 180.
		// Completion waits until the shot ends, and within 5.1 s the camera is back on the robot's
		// Origin child.
		Assert.Equal((0.6f, gun.transform, 180f), (Time.timeScale, follow.target, follow.angle));
		Assert.True(gun.incomingEffect.activeSelf);
		Assert.False(Scenes.manager.levelcomplete);

		Host.Run(5.1f);
		Assert.Equal(Scenes.robot.transform.FindChild("Origin"), follow.target);
		Assert.True(Scenes.manager.levelcomplete);
		Assert.Equal(1, Count(Printed, "level Complete"));
	}

	[Fact]
	public void AnEnemyRunsToTheFirstActiveTargetAndStopsInItsRange()
	{
		MainGame();
		Host.Run(1f);
		var anim = Scenes.enemy.GetComponent<Animator>();
		var source = Scenes.enemy.GetComponent<AudioSource>();
		Assert.True(anim.GetBool("run") && source.isPlaying);
		Host.Run(3f);
		// The enemy stops between 3.8 and 4 units from the robot. After the robot is swapped for
		// the human below, it stops between 1.8 and 2 units, so the stopping range depends on the
		// target.
		Assert.InRange(Vector3.Distance(Scenes.enemy.transform.position, Scenes.robot.transform.position), 3.8f, 4f);
		Assert.False(anim.GetBool("run"));

		// With SFX off the enemy runs without its footstep source playing.
		PlayerPrefs.SetInt("SFX", 0);
		source.Stop();
		Scenes.robot.SetActive(false);
		Scenes.human.SetActive(true);
		Host.Run(1f);
		Assert.True(anim.GetBool("run") && !source.isPlaying);
		Host.Run(4f);
		Assert.InRange(Vector3.Distance(Scenes.enemy.transform.position, Scenes.human.transform.position), 1.8f, 2f);
	}

	[Fact]
	public void WavesSpawnAnEnemyAtEachPointEveryInterval()
	{
		MainGame();
		Scenes.enemy.SetActive(false);
		var waves = Scenes.Make("Waves").AddComponent<GenerateEnemies>();
		// Spawn points at z 100 and z 110, so OverlapSphere around each one counts what spawned
		// there.
		waves.spawnPoints = new[] { Scenes.Make("Spawn1", null, true, "Untagged", 100).transform, Scenes.Make("Spawn2", null, true, "Untagged", 110).transform };
		waves.ObjectToGenerate = Scenes.enemy;
		waves.humanPlayer = Scenes.human;
		(waves.nextStreakTime, waves.totalStreaks, waves.canNextStreak) = (2, 1, true);
		// The first spawn comes between 0.5 s and 0.7 s, at the first point. The second point
		// follows by 1.3 s, and another one appears at z 100 by 2.7 s. After that no more spawn
		// there through 4.7 s.
		Host.Run(0.5f);
		Assert.Empty(Physics.OverlapSphere(new Vector3(0, 0, 100), 1));
		Host.Run(0.2f);
		Collider first = Assert.Single(Physics.OverlapSphere(new Vector3(0, 0, 100), 1));
		// Each spawned enemy gets the human as its third target.
		Assert.Equal(Scenes.human.transform, first.GetComponent<FollowPlayer>().totalTargets[2]);
		Host.Run(0.6f);
		Assert.Single(Physics.OverlapSphere(new Vector3(0, 0, 110), 1));
		Host.Run(1.4f);
		Assert.Equal(2, Physics.OverlapSphere(new Vector3(0, 0, 100), 1).Length);
		Host.Run(2f);
		Assert.Equal(2, Physics.OverlapSphere(new Vector3(0, 0, 100), 1).Length);
	}
}
