/*
 * Handles death for players, civilians, cars and enemies. Non-car bodies go ragdoll, while cars
 * explode. A player death fails the level, and an enemy death adds to ScriptManager's kill count
 * and completes the level on the last kill.
 */
using UnityEngine;

public class Health : MonoBehaviour {

	public float health = 100f;
	public float armorHealth = 0;

	public bool isPlayer;
	public bool isCar;
	public bool isCiv;

	public GameObject bloodPrefab;
	public GameObject gameManager;
	public GameObject playerHealthBar;
	public GameObject armorHealthBar;
	public GameObject enemyHealthBar;
	public GameObject bloodScreenObj;
	public GameObject hitParticle;
	
	public AudioClip[] swordHitClips;

	Animator animator;

	[HideInInspector]
	public AudioSource source;

	[HideInInspector]
	public bool die;

	[HideInInspector]
	public bool canExplode;

	void Awake ()
	{
		if (!isCar) 
		{
			animator = GetComponent<Animator>();
			// Skips the root's own Rigidbody and Collider, so only the child bones become
			// kinematic triggers until death.
			SwitchRagdoll(false, transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>());
		}
		source = GetComponent<AudioSource>();
	}
	
	void Update () {
	
	}

	public void SwitchRagdoll (bool onOff, Rigidbody[] rbzRagdoll, Collider[] colzRagdoll)
	{
		foreach (Rigidbody rb in rbzRagdoll) 
		{
			if (rb != GetComponent<Rigidbody>()) rb.isKinematic = !onOff;
		}

		foreach (Collider col in colzRagdoll) 
		{
			if (col != GetComponent<Collider>()) col.isTrigger = !onOff;
		}	
	}

	public void Dead ()
	{
		// The die flag makes repeated calls do nothing.
		if (die) return;

		if (!isCar)
		{
			// Moving the body to Ignore Raycast lets later raycasts, such as an enemy's aim, pass
			// through the corpse.
			gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			SwitchRagdoll(true, transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>());
			animator.enabled = false;
		}
		else
		{
			print("explosion");
			GetComponent<Explosion>().Explode();
		}

		die = true;

		if (gameObject.CompareTag("Player")) 
		{
			Time.timeScale = 0.6f;
			SetBlackScreenOnSides();
			gameManager.GetComponent<ScriptManager>().LevelFailed();
		}
		else if (isCiv)
		{
			GetComponent<SWS.splineMove>().Stop();
		}
		else
		{
			// Objects that are neither the player nor a civilian, cars included, take this enemy
			// path.
			SetEnemyComponentsOff();
			
			CheckWin();
			
			GetComponent<bl_MiniMapItem>().DestroyItem(true);

			if (!canExplode) Destroy(gameObject, 3);
			else
			{
				print("explosion");
				GetComponent<Explosion>().Explode();
				Destroy(gameObject, 2);
			}
		}
	}

	void CheckWin ()
	{
		ScriptManager gameMgr = gameManager.GetComponent<ScriptManager>();
		gameMgr.killCount++;

		// Only an exact match triggers the win, which gives slow motion at 0.6, side bars and
		// LevelComplete.
		if (gameMgr.killCount == gameMgr.totalKillCount)
		{
			Time.timeScale = 0.6f;
			SetBlackScreenOnSides();
			gameManager.GetComponent<ScriptManager>().LevelComplete();
		}
	}

	void SetEnemyComponentsOff()
	{
		if (GetComponent<FollowPlayer>()) GetComponent<FollowPlayer>().enabled = false;
		GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

		GetComponent<Rigidbody>().isKinematic = true;
		// The root Rigidbody and Collider are the ones SwitchRagdoll leaves alone, so here they
		// are set by hand to stop them interfering with the ragdoll.
		GetComponent<Collider>().isTrigger = true;
	}

	void SetBlackScreenOnSides()
	{
		if (GameObject.Find("BlackScreenOnSides")) GameObject.Find("BlackScreenOnSides").GetComponent<UnityEngine.UI.Image>().enabled = true;
	}




}
