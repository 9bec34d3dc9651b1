/*
 * Plays a six-second camera sweep at normal speed, then pauses the game, shows the objective UI,
 * resets the follow angle and turns on enemy spawning.
 */
using UnityEngine;
using System.Collections;

public class Level6CutScene : MonoBehaviour {

	public GameObject objUI, mainCam, canvasMan, electricShock, enemyGen;

	// Use this for initialization
	void Start () {
		objUI.SetActive (false);
		Time.timeScale = 1;
		mainCam.GetComponent<RotateCameraEffect> ().enabled = true;
		electricShock.transform.parent = GameObject.Find ("Robot").transform;
		StartCoroutine (WaitForCutScene());
	}


	IEnumerator WaitForCutScene(){
		// WaitForSeconds runs on scaled time, so this wait ends only because Start set timeScale
		// to 1.
		yield return new WaitForSeconds (6f);
		mainCam.GetComponent<RotateCameraEffect> ().enabled = false;
		Time.timeScale = 0;
		objUI.SetActive (true);
		canvasMan.GetComponent<ButtonControls> ().SetObjectives ();
		mainCam.GetComponent<SmoothFollow> ().angle = 0;
		enemyGen.SetActive(true);
		GetComponent<AudioSource> ().Stop ();
	}
		
}
