/*
 * After the delay in time, activates the chosen object and asks the ScriptManager on GM to spawn
 * its fade effect.
 */
using UnityEngine;
using System.Collections;

public class ObjectTimelyActivation : MonoBehaviour {

	public GameObject objectToActivate, GM;

	public float time;

	// Use this for initialization
	void Start () {
		StartCoroutine (WaitForEntrance(time));
	}

	IEnumerator WaitForEntrance(float time){
		yield return new WaitForSeconds (time);
		objectToActivate.SetActive (true);
		GM.GetComponent<ScriptManager>().DoFade();
	}

}
