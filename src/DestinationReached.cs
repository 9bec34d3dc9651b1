/*
 * Acts as a waypoint trigger in a chain of tasks. When the player enters a final waypoint, the
 * level is completed. At any other waypoint it activates the next task, can swap the active
 * character (copying health and retargeting the camera and minimap), moves the destination light,
 * fades and removes itself. When an AI enters and AI triggering is on, a final waypoint fails the
 * level; otherwise the AI chases the player for six seconds before being sent to the next task.
 * The box collider is turned off after either case, so each waypoint reacts only once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DestinationReached : MonoBehaviour
{
	public GameObject nextTask;

	public GameObject objToClose;

	public GameObject Gm;

	public GameObject objToOpen;

	public GameObject mainCam;

	public GameObject joystick;

	public GameObject map;

	public GameObject Robot;

	public bool isFinalTask;

	public bool canFade;

	public bool canAiTrigger;

	public bool canChangeLight = true;

	private GameObject destLight;

	private bool isTriggered;

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			if (isFinalTask)
			{
				Gm.GetComponent<ScriptManager>().LevelComplete();
			}
			else
			{
				nextTask.SetActive(true);
				// Removed after one second; the rest of this handler still runs this frame.
				Destroy(gameObject, 1f);
				if (objToOpen)
				{
					objToOpen.SetActive(true);
				}
				if (objToClose)
				{
					objToClose.SetActive(false);
					// Both objects need a Health component for health to carry over to the new
					// character.
					nextTask.GetComponent<Health>().health = objToClose.GetComponent<Health>().health;
					mainCam.GetComponent<SmoothFollow>().target = nextTask.transform;
					joystick.GetComponent<TouchController>().touchZones[0].Show(true);
					joystick.GetComponent<TouchController>().touchZones[1].Show(true);
					map.GetComponent<bl_MiniMap>().m_Target = Robot;
				}
				if (canChangeLight)
				{
					destLight = GameObject.Find("DestinationLight");
					destLight.transform.position = nextTask.transform.position;
				}
				if (canFade)
				{
					Gm.GetComponent<ScriptManager>().DoFade();
				}
				if (GetComponent<bl_MiniMapItem>())
				{
					GetComponent<bl_MiniMapItem>().DestroyItem(true);
				}
			}
			GetComponent<BoxCollider>().enabled = false;
		}
		else if (other.CompareTag("AI") && canAiTrigger)
		{
			if (isFinalTask)
			{
				Gm.GetComponent<ScriptManager>().LevelFailed();
			}
			else
			{
				nextTask.SetActive(true);
				// The seven seconds outlast the six-second coroutine that runs on this object, so
				// the AI is retargeted before the object is destroyed.
				Destroy(gameObject, 7f);
				SetTarget(other.gameObject);
			}
			GetComponent<BoxCollider>().enabled = false;
		}
	}

	private void SetTarget(GameObject AI)
	{
		StartCoroutine(WaitForSetTarget(6f, AI));
	}

	private IEnumerator WaitForSetTarget(float time, GameObject AI)
	{
		// The AI first chases the player within range 15, then stops chasing and heads for
		// nextTask with range 1.
		AI.GetComponent<FollowPlayer>().canFollowPlayer = true;
		AI.GetComponent<FollowPlayer>().playerRange = 15f;
		yield return new WaitForSeconds(time);
		SetTargetValues(nextTask.transform, 1f, AI);
	}

	private void SetTargetValues(Transform target, float Range, GameObject AI)
	{
		FollowPlayer follow = AI.GetComponent<FollowPlayer>();
		follow.canFollowPlayer = false;
		follow.target = target;
		follow.playerRange = Range;
	}
}
