/*
 * Hides the tutorial UI, activates the first level and saves TutorialDone as 1 right away.
 */
using UnityEngine;

public class TutorialFinished : MonoBehaviour {
	
	public GameObject firstLevel, tutorialUI;

	public void PlayGame(){
		tutorialUI.SetActive (false);
		firstLevel.SetActive (true);
		PlayerPrefs.SetInt ("TutorialDone", 1);
		PlayerPrefs.Save ();
	}

}
