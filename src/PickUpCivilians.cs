/*
 * Pickup zone for civilians. At Start it fires the anim trigger on each civilian. When the player
 * enters in car form, it stops the car, hides the civilians and starts enemy spawning. It then
 * moves the destination light to the final point, shows a timed instruction and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PickUpCivilians : MonoBehaviour {

	public GameObject fadeObj, btnTransform, description, enemyGenerator, finalPoint, destLight;
	public GameObject[] civs;
	public string anim;

	// Use this for initialization
	void Start () {	
		ChangeAnimation ();
	}

	void OnTriggerEnter(Collider other){
		// Only the car form counts, as read from Health.isCar on the entering collider.
		if (other.CompareTag ("Player") && other.GetComponent<Health>().isCar) {
			other.attachedRigidbody.velocity = Vector3.zero;
			Fade ();
			btnTransform.SetActive (false);
			enemyGenerator.SetActive (true);
			finalPoint.SetActive (true);
			HideCivilians ();
			destLight = GameObject.Find ("DestinationLight");
			destLight.transform.position = finalPoint.transform.position;
			StartCoroutine (WaitForDescription (3f));
			GetComponent<bl_MiniMapItem> ().DestroyItem (true);
			// The object lives 5 more seconds, so the 3-second description coroutine can finish;
			// disabling the collider stops repeated pickups in the meantime.
			Destroy (gameObject, 5f);
			GetComponent<BoxCollider> ().enabled = false;
		}		
	}


	void ChangeAnimation(){
		foreach (GameObject civilian in civs) {
			civilian.GetComponent<Animator> ().SetTrigger (anim);
		}
	}

	void HideCivilians(){
		foreach (GameObject civilian in civs) {
			civilian.SetActive (false);
		}
	}

	void Fade(){
		GameObject debris = Instantiate  (fadeObj, transform.position, Quaternion.identity);
		Destroy (debris, 2f);
	}

	void ShowDescription(bool onOff){
		description.SetActive (onOff);
		description.GetComponentInChildren<Text> ().text = "Drop civilians safely at their destination without getting damaged.";
	}

	IEnumerator WaitForDescription(float time){
		ShowDescription (true);
		yield return new WaitForSeconds (time);
		ShowDescription (false);
	}

}
