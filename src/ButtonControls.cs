/*
 * Opens the objective panel; its OK hides it, shows the game UI and restores time scale 1.
 */
using UnityEngine;

public class ButtonControls : MonoBehaviour {

	public GameObject objectiveUI, gameUI;

	public void SetObjectives(){
		objectiveUI.SetActive (true);
	}

	public void ObjectiveOkPressed(){
		objectiveUI.SetActive (false);
		gameUI.SetActive (true);
		Time.timeScale = 1;
	}
}
