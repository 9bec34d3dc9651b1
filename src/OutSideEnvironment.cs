/*
 * When this object enters a trigger tagged Water, the level fails through its Health component's
 * game manager.
 */
using UnityEngine;

public class OutSideEnvironment : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag ("Water")) {
			GetComponent<Health> ().gameManager.GetComponent<ScriptManager> ().LevelFailed ();
		}
	}
}
