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

		damage.ApplyDamage(15);
		Assert.Equal((100f, -5f), (health.health, health.armorHealth));
		Assert.True(Scenes.bloodScreen.GetComponent<Image>().enabled);
		damage.ApplyDamage(40);
		Assert.Equal(0.6f, Scenes.healthBar.GetComponent<Slider>().value, 3);
		Host.Run(1.1f);
		Assert.False(Scenes.bloodScreen.GetComponent<Image>().enabled);

		damage.ApplyDamage(70);
		damage.ApplyDamage(10);
		Assert.True(health.die);
		Assert.Equal(0f, health.health);
		Assert.Equal(1, Count(Printed, "level failed"));
	}
}
