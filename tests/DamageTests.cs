/*
 * Covers damage through ApplyDamageScript and Health: armour taken first, the blood screen, health
 * bars, death handled once, enemy kills and level completion, sword triggers, and explosions. Each
 * test starts the main game and runs past the first second before dealing damage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DamageTests : GameTest
{
	[Fact]
	public void ArmourTakesTheHitBeforeHealthAndDeadRunsOnce()
	{
		MainGame();
		Health health = Scenes.robot.GetComponent<Health>();
		health.armorHealth = 10;
		Host.Run(1.1f);
		var damage = Scenes.robot.GetComponent<ApplyDamageScript>();

		// Armour absorbs the whole 15 even though it only held 10. It drops to -5 and health stays
		// at 100.
		damage.ApplyDamage(15);
		Assert.Equal((100f, -5f), (health.health, health.armorHealth));
		Assert.True(Scenes.bloodScreen.GetComponent<Image>().enabled);
		// With armour already below zero, all 40 comes off health, 100 to 60, which the slider
		// shows as 0.6.
		damage.ApplyDamage(40);
		Assert.Equal(0.6f, Scenes.healthBar.GetComponent<Slider>().value, 3);
		Host.Run(1.1f);
		Assert.False(Scenes.bloodScreen.GetComponent<Image>().enabled);

		// 70 more would take health to -10, yet the assert expects 0. The extra hit after death
		// must not fail the level again, so "level failed" is printed exactly once.
		damage.ApplyDamage(70);
		damage.ApplyDamage(10);
		Assert.True(health.die);
		Assert.Equal(0f, health.health);
		Assert.Equal(0.6f, Time.timeScale);
		Assert.True(GameObject.Find("BlackScreenOnSides").GetComponent<Image>().enabled);
		Assert.Equal(1, Count(Printed, "level failed"));
	}

	[Fact]
	public void SwordsHitThroughTriggersWithSoundAndParticle()
	{
		MainGame();
		Health enemy = Scenes.enemy.GetComponent<Health>();
		enemy.swordHitClips = new[] { new AudioClip() };
		enemy.hitParticle = Scenes.Make("HitParticle");
		Host.Run(1.1f);

		// A Sword trigger on the enemy costs it 15, 100 to 85, with its bar scaled to 0.85. An
		// EnemySword trigger on the robot costs 0.5.
		Trigger("Sword", "Sword", Scenes.enemy.transform.position);
		Trigger("EnemySword", "EnemySword", Scenes.robot.transform.position);
		Host.Run(0.1f);

		Assert.Equal(85f, enemy.health);
		Assert.Equal(0.85f, enemy.enemyHealthBar.transform.localScale.x, 3);
		Assert.True(enemy.source.isPlaying);
		Assert.NotNull(GameObject.Find("HitParticle(Clone)"));
		Assert.Equal(99.5f, Scenes.robot.GetComponent<Health>().health);
		// The hit particle clone is gone within 1.1 s.
		Host.Run(1.1f);
		Assert.Null(GameObject.Find("HitParticle(Clone)"));
	}

	[Fact]
	public void ADeadEnemyCountsAKillLeavesTheMapAndGoesAfterThreeSeconds()
	{
		MainGame();
		Host.Run(1.1f);
		Scenes.enemy.GetComponent<ApplyDamageScript>().ApplyDamage(100);

		Assert.Equal(1, Scenes.manager.killCount);
		Assert.False(Scenes.enemy.GetComponent<bl_MiniMapItem>().onMap);
		Assert.False(Scenes.enemy.GetComponent<FollowPlayer>().enabled);
		Assert.Equal(LayerMask.NameToLayer("Ignore Raycast"), Scenes.enemy.layer);
		// The dead enemy survives 2.9 s and is destroyed by 3.1 s. One kill of the three needed
		// leaves the level incomplete.
		Host.Run(2.9f);
		Assert.True(Scenes.enemy);
		Host.Run(0.2f);
		Assert.False(Scenes.enemy);
		Assert.False(Scenes.manager.levelcomplete);
	}

	[Fact]
	public void TheLastKillCompletesTheLevelAndAnExplodingEnemyGoesAfterTwoSeconds()
	{
		MainGame();
		Scenes.enemy.GetComponent<Health>().canExplode = true;
		var blast = Scenes.enemy.AddComponent<Explosion>();
		(blast.explosionFx, blast.explosionFxSound) = (Scenes.Make("Fx"), Scenes.Make("Boom"));
		GameObject extra = Object.Instantiate(Scenes.enemy, Vector3.zero, Quaternion.identity);
		Host.Run(1.1f);
		// With 2 kills preset, the first death reaches the total of 3 and completes the level. The
		// second death must not print "level Complete" again.
		Scenes.manager.killCount = 2;
		Scenes.enemy.GetComponent<ApplyDamageScript>().ApplyDamage(100);
		extra.GetComponent<ApplyDamageScript>().ApplyDamage(100);
		Assert.Equal(1, Count(Printed, "level Complete"));

		Assert.True(Scenes.manager.levelcomplete);
		Assert.Equal(0.6f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Fx(Clone)"));
		Host.Run(3.4f);
		Assert.False(Scenes.enemy);
	}

	[Fact]
	public void AnExplosionPushesAndDamagesBodiesAndCarsThirteenTimes()
	{
		MainGame();
		Scenes.car.SetActive(true);
		Host.Run(1.1f);
		// The car sits 2 units along +x from the enemy, so the push on the enemy must point toward
		// -x.
		Scenes.car.transform.position = Scenes.enemy.transform.position + new Vector3(2, 0, 0);

		Scenes.car.GetComponent<Explosion>().Explode();

		Assert.Equal(95f, Scenes.enemy.GetComponent<Health>().health);
		Assert.True(Scenes.enemy.GetComponent<Rigidbody>().velocity.x < 0);
		// The car ends at 35, which is 100 less thirteen hits of 5 as the test name counts, while
		// the enemy takes one 5-point hit.
		Assert.Equal(35f, Scenes.car.GetComponent<Health>().health);
		Assert.NotNull(GameObject.Find("ExplosionFx(Clone)"));
		Assert.NotNull(GameObject.Find("ExplosionSound(Clone)"));
	}

	[Fact]
	public void ADeadCarExplodes()
	{
		MainGame();
		Scenes.car.SetActive(true);
		Host.Run(1.1f);

		Scenes.car.GetComponent<ApplyDamageScript>().ApplyDamage(100);

		Assert.Contains("explosion", Printed);
		Assert.NotNull(GameObject.Find("ExplosionFx(Clone)"));
		Assert.True(Scenes.manager.levelfailed);
	}
}
