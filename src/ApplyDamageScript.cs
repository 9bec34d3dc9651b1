/*
 * Turns sword hits into armor and health loss on the referenced Health component, then redraws the
 * bars. A trigger contact picks a damage amount from the other collider's tag and from whether the
 * owner is the player or the car. ApplyDamage takes from armor while any armor remains, otherwise
 * from health. It then shows a blood overlay for the player, calls Dead at zero and updates the
 * sliders or the enemy bar's scale. The full values used for the bar ratios are read one second
 * after Start, so changes to health or armor made in that first second count as the full values.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ApplyDamageScript : MonoBehaviour
{
	public Health healthController;

	public float damageMultiplier = 1f;

	private Slider healthBar;

	private Slider armorBar;

	private GameObject healthPivot;

	/// <summary>
	/// Divisor for the health bar ratio; it stays 100 until the coroutine started in Start replaces
	/// it.
	/// </summary>
	private float startingHealth = 100f;

	/// <summary>
	/// Stays zero until the coroutine runs, and while it is zero the armor slider is left
	/// unchanged.
	/// </summary>
	private float startingArmorHealth;

	private Image bloodImage;

	private void Start()
	{
		StartCoroutine(WaitForHealthUpgradeUpdate());
		if (healthController.isPlayer || healthController.isCar)
		{
			healthBar = healthController.playerHealthBar.GetComponent<Slider>();
			armorBar = healthController.armorHealthBar.GetComponent<Slider>();
			bloodImage = healthController.bloodScreenObj.GetComponent<Image>();
		}
		else
		{
			healthPivot = healthController.enemyHealthBar;
		}
	}

	public void ApplyDamage(float damage)
	{
		// Hits are ignored once health is at or below zero, so Dead is not reached again for the
		// same death.
		if (!(healthController.health > 0f))
		{
			return;
		}
		// Armor takes the whole hit: with 5 armor and a hit of 15, armor becomes -10 and health is
		// unchanged.
		if (healthController.armorHealth > 0f)
		{
			healthController.armorHealth -= damage * damageMultiplier;
		}
		else
		{
			healthController.health -= damage * damageMultiplier;
		}
		ShowBlood();
		if (healthController.health <= 0f)
		{
			healthController.health = 0f;
			healthController.Dead();
		}
		if (healthBar)
		{
			healthBar.value = healthController.health / startingHealth;
		}
		// Enemy bar scale is updated only when there is no armor slider or no full armor value;
		// health 60 of 100 gives an x scale of 0.6.
		if (armorBar && startingArmorHealth > 0f)
		{
			armorBar.value = healthController.armorHealth / startingArmorHealth;
		}
		else if (healthPivot)
		{
			healthPivot.transform.localScale = new Vector3(healthController.health / startingHealth, 1f, 1.52f);
		}
	}

	private IEnumerator WaitForHealthUpgradeUpdate()
	{
		yield return new WaitForSeconds(1f);
		// The full health value is never below 100: health 80 gives 100 and health 150 gives 150.
		startingHealth = ((healthController.health < 100f) ? 100 : healthController.health);
		startingArmorHealth = healthController.armorHealth;
	}

	private void OnTriggerEnter(Collider other)
	{
		// Enemy swords hurt only the player (0.5) or the car (2); the player's own sword does 15
		// to anything that is not the player.
		if (other.CompareTag("EnemySword"))
		{
			if (healthController.isPlayer || healthController.isCar)
			{
				if (healthController.isPlayer)
				{
					ApplyDamage(0.5f);
				}
				else if (healthController.isCar)
				{
					ApplyDamage(2f);
				}
				SetSound();
			}
		}
		else if (other.CompareTag("Sword") && !healthController.isPlayer)
		{
			ApplyDamage(15f);
			SetSound();
		}
	}

	private void ShowBlood()
	{
		if (healthController.isPlayer)
		{
			ShowBloodyScreen();
		}
	}

	private void ShowBloodyScreen()
	{
		StartCoroutine(WaitForBloodScreen(1f));
	}

	private IEnumerator WaitForBloodScreen(float time)
	{
		bloodImage.enabled = true;
		yield return new WaitForSeconds(time);
		bloodImage.enabled = false;
	}

	private void SetSound()
	{
		// Sound and particle are both skipped when there are no hit clips; the clip plays only
		// with SFX on (default 1) and when nothing is already playing.
		if (healthController.swordHitClips.Length != 0)
		{
			healthController.source.clip = healthController.swordHitClips[UnityEngine.Random.Range(0, healthController.swordHitClips.Length)];
			if (PlayerPrefs.GetInt("SFX", 1).Equals(1) && !healthController.source.isPlaying)
			{
				healthController.source.Play();
			}
			if (healthController.hitParticle)
			{
				GameObject particle = Instantiate(healthController.hitParticle, transform.position, Quaternion.identity);
				Destroy(particle, 1f);
			}
		}
	}
}
