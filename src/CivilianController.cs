/*
 * Moves a civilian along its spline at walk speed from Start, and switches to run speed and the
 * run animation when a collider tagged AI enters its trigger.
 */
using System.Collections;
using SWS;
using UnityEngine;

public class CivilianController : MonoBehaviour
{
	public float walkSpeed;

	public float runSpeed;

	private Animator anim;

	private splineMove spline;

	private void Start()
	{
		anim = GetComponent<Animator>();
		spline = GetComponent<splineMove>();
		spline.speed = walkSpeed;
		spline.StartMove();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("AI"))
		{
			ToggleRunning(true);
		}
	}

	private void ToggleRunning(bool toggleState)
	{
		// True picks runSpeed, false picks walkSpeed.
		spline.ChangeSpeed((!toggleState) ? walkSpeed : runSpeed);
		anim.SetBool("run", toggleState);
	}

	private IEnumerator WaitForRunning()
	{
		yield return new WaitForSeconds(30f);
		ToggleRunning(false);
	}
}
