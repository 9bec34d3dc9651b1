/*
 * Runs a first-time tutorial for the touch controls, controlled by the TutorialDone preference. On
 * a first run it hides the transform button, the first two touch zones and the first stick. A
 * coroutine then shows a hand hint for six seconds, reveals the stick with its description, and
 * enlarges and labels the touch zones one at a time before showing the ready button. On later runs
 * it either shows a transform button message for five seconds or shows its first child, optionally
 * hiding the first two zones.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateTutorial : MonoBehaviour
{
	public GameObject tutorialUI;

	public GameObject handImage;

	public GameObject description;

	public GameObject readyBtn;

	public GameObject joystick;

	public GameObject player;

	private TouchZone[] playerButtons;

	private string[] descriptions;

	private string[] gameButtonDescriptions;

	public GameObject transformerBtn;

	public int count;

	public bool canShowTransformButton;

	public bool canDisableButtons;

	private void Start()
	{
		// Five slots, of which AssignDescriptions fills 0 to 2; DelayInUI reads at most index 2.
		descriptions = new string[5];
		playerButtons = joystick.GetComponent<TouchController>().touchZones;
		// When the preference is absent, the default of 0 counts as the tutorial not yet done.
		if (PlayerPrefs.GetInt("TutorialDone", 0).Equals(0))
		{
			transformerBtn.SetActive(false);
			tutorialUI.SetActive(true);
			AssignDescriptions();
			StartCoroutine(DelayInUI(6f));
			SetJoystickButtonsInStart();
		}
		else if (canShowTransformButton)
		{
			StartCoroutine(DelayInTransformerButton());
		}
		else
		{
			transformerBtn.SetActive(false);
			transform.GetChild(0).gameObject.SetActive(true);
			if (canDisableButtons)
			{
				DisableButtons();
			}
		}
	}

	private IEnumerator DelayInTransformerButton()
	{
		gameButtonDescriptions = new string[2];
		gameButtonDescriptions[0] = "Now you can transform into Car and Car to Robot.";
		gameButtonDescriptions[1] = "Activate flying power and travel across cities.";
		ShowTransformDescription(true);
		yield return new WaitForSeconds(5f);
		ShowTransformDescription(false);
	}

	private void AssignDescriptions()
	{
		descriptions[0] = "Move around in city.";
		descriptions[1] = "Attack.Hold for combo in robot attire.";
		descriptions[2] = "Change Combat state to shooting, flying and sword in robot attire.";
	}

	private IEnumerator DelayInUI(float time)
	{
		handImage.SetActive(true);
		yield return new WaitForSeconds(time);
		handImage.SetActive(false);
		description.GetComponent<Text>().text = string.Empty;
		int i = 0;
		joystick.GetComponent<TouchController>().sticks[0].Show();
		description.GetComponent<Text>().text = descriptions[i];
		yield return new WaitForSeconds(5f);
		i++;
		// Runs at most twice, because i starts at 1 and stops at 3, so zone 0 gets description 1
		// and zone 1 gets description 2. Each zone waits 1.2 s, is scaled to 1.3 and labelled for
		// 6 s, then goes back to 1 and is cleared.
		foreach (TouchZone obj in playerButtons)
		{
			if (i.Equals(3))
			{
				break;
			}
			yield return new WaitForSeconds(1.2f);
			ToggleTweenScale(obj, true, i, 1.3f);
			yield return new WaitForSeconds(6f);
			ToggleTweenScale(obj, false, i, 1f);
			i++;
		}
		ActivateReady();
		if (canDisableButtons)
		{
			DisableButtons();
		}
	}

	/// <summary>
	/// i indexes the descriptions only when enlarging; scale sets the size the zone shows while
	/// released.
	/// </summary>
	private void ToggleTweenScale(TouchZone obj, bool toggle, int i, float scale)
	{
		obj.Show();
		obj.overrideScale = true;
		obj.releasedScale = scale;
		if (toggle)
		{
			description.GetComponent<Text>().text = descriptions[i];
		}
		else
		{
			description.GetComponent<Text>().text = string.Empty;
		}
	}

	private void ShowTransformDescription(bool toggle)
	{
		tutorialUI.SetActive(toggle);
		transformerBtn.GetComponent<TweenScale>().enabled = toggle;
		if (toggle)
		{
			// count picks one of the two transform messages, so it must be 0 or 1.
			description.GetComponent<Text>().text = gameButtonDescriptions[count];
		}
		else
		{
			description.GetComponent<Text>().text = string.Empty;
		}
	}

	private void ActivateReady()
	{
		readyBtn.SetActive(true);
		readyBtn.GetComponent<TweenScale>().enabled = true;
	}

	private void SetJoystickButtonsInStart()
	{
		// Only the first two zones are prepared, matching the two that DelayInUI steps through.
		int num = 0;
		foreach (TouchZone touchZone in playerButtons)
		{
			if (num.Equals(2))
			{
				break;
			}
			touchZone.overrideScale = true;
			touchZone.releasedScale = 1.3f;
			touchZone.initiallyHidden = true;
			num++;
		}
		joystick.GetComponent<TouchController>().sticks[0].initiallyHidden = true;
	}

	private void DisableButtons()
	{
		// Needs at least two touch zones on the controller.
		for (int i = 0; i < 2; i++)
		{
			joystick.GetComponent<TouchController>().touchZones[i].initiallyHidden = true;
		}
	}
}
