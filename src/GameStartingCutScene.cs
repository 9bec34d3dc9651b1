/*
 * Plays an opening cutscene for 6 seconds. It then removes the cutscene, shows the UI and
 * objectives with time frozen, and points the camera and minimap at the human player before
 * enabling the tutorial.
 */
using UnityEngine;
using System.Collections;

public class GameStartingCutScene : MonoBehaviour {

	public GameObject objUI;
	public GameObject mainCam;
	public GameObject robot;
	public GameObject cutSceneObj;
	public GameObject humanPlayer;
	public GameObject canvasMan;
	public GameObject joystick;
	public GameObject miniMap;

	private SmoothFollow smFollow;

	void Start ()
	{
		objUI.SetActive(false);
		mainCam.SetActive(false);
		robot.SetActive(false);

		smFollow = mainCam.GetComponent<SmoothFollow>();

		// WaitForSeconds uses scaled time, so timeScale must be nonzero here or the cutscene would
		// never end.
		Time.timeScale = 1;
		StartCoroutine(WaitForEnding());
	}

	private	IEnumerator WaitForEnding()
	{
		yield return new WaitForSeconds(6);

		Destroy(cutSceneObj);

		objUI.SetActive(true);
		// Time is frozen before SetObjectives runs, so play stays halted while the objectives are
		// shown.
		Time.timeScale = 0;

		canvasMan.GetComponent<ButtonControls>().SetObjectives();

		humanPlayer.SetActive(true);
		mainCam.SetActive(true);

		smFollow.target = humanPlayer.transform;
		miniMap.GetComponent<bl_MiniMap>().m_Target = humanPlayer;

		GetComponent<CreateTutorial>().enabled = true;
	}

	private void Disable()
	{
		TouchController tc = joystick.GetComponent<TouchController>();
		
		tc.touchZones[0].initiallyHidden = false;
		tc.touchZones[1].initiallyHidden = false;
	}

}
