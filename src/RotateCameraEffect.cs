/*
 * After stabilityTime seconds, raises SmoothFollow.angle by one degree every angleChangeSpeed
 * seconds up to totalRotationVal.
 */
using UnityEngine;
using System.Collections;

public class RotateCameraEffect : MonoBehaviour {

	public float stabilityTime = 0.2f;
	public float angleChangeSpeed = 0.01f;
	public float  totalRotationVal = 180f;

	// Use this for initialization
	void Start () {
		StartCoroutine (WaitForStability(stabilityTime));
	}


	IEnumerator WaitForStability(float time){
		yield return new WaitForSeconds (time);
		StartCoroutine (SlowEffect (angleChangeSpeed));
	}


	IEnumerator SlowEffect(float time){
		int i = 0;
		// With the defaults there are 180 steps of at least 0.01 s each, and the last angle set is
		// 179.
		while (i < totalRotationVal) {
			yield return new WaitForSeconds (time);
			GetComponent<SmoothFollow> ().angle = i;
			i++;
		}
	}
}
