/*
 * Drives a NavMeshAgent toward the first active of three targets. It runs while the target is
 * farther than playerRange and nearer than maxRange, and stops once inside playerRange.
 */
using UnityEngine;
using UnityEngine.AI;


public class FollowPlayer : MonoBehaviour {

	public Transform[] totalTargets;
	public Transform target;

	public float playerRange = 4;
	public float maxRange = 15f;

	public AudioClip walkingClip;

	private NavMeshAgent agent;
	private Animator anim;
	private CameraShake camShake;
	private HeroCtrl hero;
	private AudioSource source;
	
	private float humanRange = 2f;
	public bool canFollowPlayer = true;
	private float robotRange = 4f;

	void Start ()
	{
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		source = GetComponent<AudioSource>();
		camShake = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>();

		if (!target)
		{
			target = totalTargets[0];
		}

		// This keeps the playerRange set in the inspector as the stopping distance for target 0,
		// because SetTarget overwrites playerRange.
		robotRange = playerRange;
	}

	void Update ()
	{
		if (canFollowPlayer)
		{
			SetTarget();
		}

		if (target)
		{
			float dist = Vector3.Distance(target.position, transform.position);

			// Beyond maxRange neither branch runs, so the agent keeps whatever it was last doing.
			if (dist > playerRange && dist < maxRange)
			{
				agent.SetDestination(target.position);
				agent.Resume();
				anim.SetBool("run", true);

				if (Time.timeScale > 0)
				{
					SetSound();
				}
			}
			else if (dist <= playerRange)
			{
				agent.Stop();
				anim.SetBool("run", false);
				camShake.shakeDuration = 0;
			}
		}
	}

	void SetTarget()
	{
		// Index 1 is read only when index 0 is inactive, and index 2 only when both are inactive.
		// The stopping distances are the inspector value, 4 and 2 respectively.
		if (totalTargets[0].gameObject.activeSelf)
		{
			target = totalTargets[0];
			playerRange = robotRange;
		}

		else if (totalTargets[1].gameObject.activeSelf)
		{
			target = totalTargets[1];
			playerRange = 4;
		}

		else 
		{
			target = totalTargets[2];
			playerRange = humanRange;
		}
	}

	void SetSound()
	{
		// The walking clip plays only when the SFX preference is not 0. Checking isPlaying stops
		// the clip from restarting on every frame.
		if (PlayerPrefs.GetInt("SFX", 1).Equals(0)) return;

		source.clip = walkingClip;

		if (!source.isPlaying)
		{
			source.Play();
		}
	}
}
