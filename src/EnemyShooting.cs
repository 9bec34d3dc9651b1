/*
 * An enemy gunner: once its attacked flag is set it turns on its FollowPlayer chaser. On each
 * frame that the player is within range and alive and the level is still running, it raycasts
 * toward the player. It fires bullets and sends damage on two separate countdowns, and only while
 * the ray hits the Player and the rifle_shoot animation is playing. It loses health to the
 * player's hand trigger and goes ragdoll when it dies. Each death adds to the shared ScriptManager
 * kill count, and the last kill plays a slow-motion camera sequence before calling LevelComplete.
 */
using UnityEngine;
using System.Collections;

public class EnemyShooting : MonoBehaviour {

	public Transform target;
	public Transform rayOrigin;
	public Transform muzzlePoint;

	public float range = 30f;
	public GameObject muzzle;
	public GameObject healthBar;
	public GameObject GameManager;
	public GameObject bullet;
	public GameObject mainCam;
	public GameObject bloodObj;
	public GameObject incomingEffect;
	public float bulletForce = 1f;
	public float shootingTime = 1f;
	public float damageAmt = 2f;
	public float damageTime = 1f;

	/// <summary>
	/// ApplyDamage keeps this between 0 and 100, and the health bar's y scale is health/100, so 50
	/// shows half a bar.
	/// </summary>
	public float health = 100f;
	/// <summary>
	/// Only shooting frames count this down, and ApplyDamage spawns blood only once it reaches
	/// zero, then resets it to 0.75.
	/// </summary>
	private float bloodTime = 1f;

	/// <summary>
	/// Both timers start at 1, so the first bullet and the first damage arrive only after about one
	/// second of continuous aiming.
	/// </summary>
	private float shootingtimer = 1f;
	private float damageTimer = 1f;

	private bool playerDie;

	[HideInInspector]
	public bool enemySpotted;
	[HideInInspector]
	public bool die;

	private Animator anim;

	[HideInInspector]
	public bool attacked = true;

	public AudioClip dieSound;

	void Start ()
	{
		ScriptManager mgr = GameManager.GetComponent<ScriptManager>();
		target = mgr.player.transform;

		anim = GetComponent<Animator>();
		
		// Starts with the ragdoll off so that the Animator drives the body.
		SwitchRagdoll(transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>(), false);

		SetDamageAmount();
	}

	private void SetDamageAmount()
	{
		int levelNo = PlayerPrefs.GetInt("level", 1);

		// For example, level 7 with the default values gives damageAmt 2+2=4 and damageTime 1.5.
		// Level 5 adds nothing to the damage but does add the 0.5 s, and levels below 5 change
		// neither.
		damageAmt += (levelNo >= 5) ? (levelNo - 5) : 0;
		damageTime += (levelNo >= 5) ? 0.5f : 0;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "PlayerHand" && !die)
		{
			// The hand counts as a hit only while the hero's attack flags are set, and each such
			// entry removes 10 health.
			if (target.GetComponent<HeroCtrl>().doAtk1Down || target.GetComponent<HeroCtrl>().doAtk1)
			{
				ApplyDamage(10);
			}
		}
	}

	void Update ()
	{
		// While the game is paused, the enemy stays silent and does nothing.
		if (Time.timeScale == 0)
		{
			GetComponent<AudioSource>().Stop();
			return;
		}
		
		// An enemy with attacked false stays idle until ApplyDamage sets it.
		if (!target || !attacked) return;

		if (attacked) 
		{
			if (GetComponent<FollowPlayer>()) GetComponent<FollowPlayer>().enabled = true;
		}

		

		playerDie = target.GetComponent<Health>().die;

		ScriptManager mgr = GameManager.GetComponent<ScriptManager>();

		if (CheckTarget() && !die && !playerDie) 
		{
			if (!mgr.levelcomplete && !mgr.levelfailed)
			{
				// The enemy never shoots while its running animation is on.
				if (!anim.GetBool("run_rifle"))
				{
					anim.SetBool("shoot", true);
					Shoot();
					bloodTime -= Time.deltaTime;
				}
			}
			else
			{
				anim.SetBool("shoot", false);
				GetComponent<AudioSource>().Stop();

			}
		}
		else if (!die)
		{
			anim.SetBool("shoot", false);
			GetComponent<AudioSource>().Stop();
		}

		if (health <= 0) 
		{
			// Die checks its own die flag, so reaching this on every frame after death only acts
			// once.
			Die();
		}
	}

	private bool CheckTarget()
	{
		float dist = Vector3.Distance(transform.position, target.position);
		if (dist > range)
		{
			return false;
		}
		return true;
	}

	private void Shoot ()
	{
		Vector3 rayDirection = target.position - transform.position;

		Vector3 rayOriginPos = rayOrigin.position;
		RaycastHit hit;
		// The ray starts at rayOrigin but aims along the line from the root to the target, and it
		// reaches 100 units no matter what range is set to.
		if (Physics.Raycast(rayOriginPos, rayDirection, out hit, 100))
		{
			transform.LookAt(target);
			Debug.DrawRay(rayOriginPos, rayDirection);

			if (hit.transform.CompareTag("Player"))
			{
				// Setting the "shoot" bool does not fire at once: bullets and damage wait until
				// layer 0 has moved into rifle_shoot.
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("rifle_shoot"))
				{
					enemySpotted = true;
					StartShooting(hit.transform);
					HandleDamage(hit.transform);
				}
			}
		}
	}

	void StartShooting(Transform hitTransform)
	{
		// The shot fires when the countdown reaches zero and reloads it with shootingTime. The
		// timer only runs down on frames where the player is hit and aimed at.
		if (shootingtimer <= 0)
		{
			Vector3 direction = (-transform.position + hitTransform.position).normalized;
			
			InstantiatePrefab(muzzle, muzzlePoint, Vector3.zero);
			InstantiatePrefab(bullet, muzzlePoint, direction);
			shootingtimer = shootingTime; 
		}
		else
		{
			shootingtimer -= Time.deltaTime;
		}

	}

	void InstantiatePrefab(GameObject prefab, Transform origin, Vector3 direction)
	{
		GameObject prefabInst;
		prefabInst = Instantiate(prefab, origin.position, prefab.transform.rotation);
		// Prefabs with a Rigidbody, such as bullets, get an impulse along the direction. Others,
		// such as the muzzle flash, get a zero direction and are parented so they move with the
		// enemy.
		if (prefabInst.GetComponent<Rigidbody>()) prefabInst.GetComponent<Rigidbody>().AddForce(direction * bulletForce, ForceMode.Impulse);
		else prefabInst.transform.parent = transform;
	}

	void HandleDamage(Transform hitTransform)
	{
		if (damageTimer <= 0)
		{
			// Because of DontRequireReceiver, a target with no ApplyDamage method simply takes no
			// damage instead of raising an error.
			hitTransform.SendMessage("ApplyDamage", damageAmt, SendMessageOptions.DontRequireReceiver);
			damageTimer = damageTime;
		}
		else
		{
			damageTimer -= Time.deltaTime;
		}
	}

	void ApplyDamage (float damage) 
	{
		if (health <= 0)
		{
			Die();
		}
		else if (health >= 0)
		{
			if (bloodTime <= 0)
			{
				BloodEffect();
				bloodTime = 0.75f;
			}
			GetComponent<Animator>().SetTrigger("attacked");

			// Health is clamped at zero: for example, 5 health hit for 10 becomes 0, not -5.
			if (health - damage > 0)
			{
				 health -= damage;
			}
			else
			{
				 health = 0;
			}
		}

		// Being hit wakes an idle enemy and starts it chasing.
		if (!attacked)
		{
			attacked = true;
			GetComponent<FollowPlayer>().enabled = true;
		}


		if (healthBar)
		{
			healthBar.transform.localScale = new Vector3(1, health/100f, 1.52f);
		}
	}

	void Die () 
	{
		if (!die)
		{
			die = true;

			muzzle.GetComponent<Renderer>().enabled = false;
			GetComponent<AudioSource>().Stop();
			
			SetSound(dieSound, false, 1f);
			
			SetDieScene();

			// The ragdoll is switched on only after SetDieScene has turned off the Animator, the
			// NavMeshAgent and the root colliders.
			SwitchRagdoll(transform.GetComponentsInChildren<Rigidbody>(), transform.GetComponentsInChildren<Collider>(), true);
			
			CheckForCameraChanging();
			
		}
	}

	private void SetDieScene()
	{
		GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		anim.enabled = false;

		GetComponent<BoxCollider>().enabled = false;
		GetComponent<SphereCollider>().enabled = false;
	}

	private void SwitchRagdoll(Rigidbody[] rbs, Collider[] cols, bool onOff)
	{
		foreach (Rigidbody rb in rbs) 
		{
			if (rb != GetComponent<Rigidbody>()) rb.isKinematic = !onOff;
		}

		foreach (Collider col in cols) 
		{
			if (col != GetComponent<Collider>()) col.isTrigger = !onOff;
		}
	}

	void SetSound(AudioClip clip, bool isloop, float vol)
	{
		AudioSource source = GetComponent<AudioSource>();
		
		source.clip = clip;
		source.loop = isloop;
		source.volume = vol;

		if (!source.isPlaying)
		{
			source.Play();
		}
	}

	private void CheckForCameraChanging()
	{
		ScriptManager gameMgr = GameManager.GetComponent<ScriptManager>();
		gameMgr.killCount++;
		
		// The last kill runs the camera sequence; any other kill just removes the body after 3
		// seconds.
		if (gameMgr.killCount == gameMgr.totalKillCount)
		{
			StartCoroutine(WaitForChangingCamera(3));
		}
		else Destroy(gameObject, 3);
	}

	IEnumerator WaitForChangingCamera(float time)
	{
		// WaitForSeconds uses scaled time, so at a timeScale of 0.6 the 3-second wait lasts 5 real
		// seconds.
		yield return new WaitForSeconds(0.5f);

		LastKilledEffect(0.6f, true, transform);

		yield return new WaitForSeconds(time);

		LastKilledEffect(1f, false, target);

		ScriptManager mgr = GameObject.Find("GameManager").GetComponent<ScriptManager>();
		mgr.LevelComplete();

		Destroy(gameObject, 2);
	}

	void LastKilledEffect(float scale, bool active, Transform currentTar)
	{
		Time.timeScale = scale;
		incomingEffect.SetActive(active);

		// The camera setup depends on the target: this enemy gets an orbit at distance 4, height 1
		// and angle 180, while the player gets a close view from its "Origin" child.
		if (currentTar != target) SetCamera(currentTar, 4, 1, 180);
		else SetCamera(currentTar.FindChild("Origin"), 1, 0.5f, 0);
	}

	void SetCamera(Transform curTar, float dist, float height, float angle)
	{
		SmoothFollow sm = mainCam.GetComponent<SmoothFollow>();
		sm.target = curTar;
		sm.distance = dist;
		sm.height = height;
		sm.angle = angle;
	}

	void BloodEffect()
	{
		GameObject bloodInst;
		bloodInst = Instantiate(bloodObj, transform.position + new Vector3(0, 1, 0), transform.rotation);
		Destroy(bloodInst, 2);
	}
}
