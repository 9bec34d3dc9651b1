/*
 * Shooting for both sides. The parameterless DoShooting casts a ray from the screen centre for the
 * player and turns the crosshair red on a living AI. DoShooting(target) casts a ray from rayOrigin
 * toward a target and damages living players. Each call counts down by frame time, so separate
 * timers limit muzzle and bullet spawns to one per shootingTime and damage to one per damageTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootingScript : MonoBehaviour {

	public Transform rayOrigin;
	public float shootingRange = 10;
	public Transform[] muzzlePoints;
	public GameObject muzzle;
	public GameObject Bullet;
	public float bulletForce = 10;
	public float shootingTime = 1f;
	public float damageAmt = 2;
	public float damageTime = 1f;
	Image crossHair;

	float shootingtimer = 1f;
	float damageTimer = 1f;

	// Use this for initialization
	void Start () {
		shootingtimer = shootingTime;
		damageTimer = damageTime;
		if (GetComponent<HeroCtrl> ()){
			crossHair = GetComponent<HeroCtrl> ().crossHair.GetComponent<Image>();
		}
	}

	public void DoShooting(){
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		Debug.DrawRay (Camera.main.transform.position, ray.direction, Color.red);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, shootingRange)) {			
			if(hit.transform.root.CompareTag("AI")){
				// A hit on a dead AI returns without changing the crosshair or firing.
				if (hit.transform.root.GetComponent<Health> ().die) {
					return;
				}
				SetCrossHair (Color.red);
				HandleDamage (hit.transform);	
			} else {
				SetCrossHair (Color.white);
			}
			StartShooting (hit.transform);
		} else{
			SetCrossHair (Color.white);
		}
	}

	void SetCrossHair(Color color){
		crossHair.color = color;
	}

	public void DoShooting(Transform target){
		Vector3 direction = target.position - transform.position;

		Vector3 ownPos = rayOrigin.position;
		// When aiming at the object named Sport Coupe, the ray origin is lowered by 2.4 units.
		if (target.name.Equals ("Sport Coupe")) {
			ownPos = rayOrigin.position - new Vector3 (0, 2.4f, 0);
		} else {
			ownPos = rayOrigin.position;
		}

		Debug.DrawRay (ownPos, direction, Color.red);
		RaycastHit hit;
		// The mask excludes the AI layer and layer 2, Unity's built-in Ignore Raycast layer.
		int layerMask = ~((1 << LayerMask.NameToLayer ("AI")) | 1 << 2);
		if (Physics.Raycast (ownPos, direction, out hit, shootingRange, layerMask)) {
			Debug.Log (hit.transform);
			if(hit.transform.root.CompareTag("Player")){
				if (hit.transform.root.GetComponent<Health> ().die) {
					return;
				}
				HandleDamage (hit.transform);
			}
			StartShooting (hit.transform);
		}
	}

	void StartShooting(Transform hitTransform){
		// The countdown drops only on calls that hit something, so with shootingTime 1 about one
		// second of continuous hits passes between volleys.
		if (shootingtimer <= 0) {
			InstantiatePrefab (muzzle, muzzlePoints, hitTransform);
			InstantiatePrefab (Bullet, muzzlePoints, hitTransform);
			shootingtimer = shootingTime;
		} else {
			shootingtimer -= Time.deltaTime;
		}
	}

	void InstantiatePrefab(GameObject prefab, Transform[] origins, Transform hitObject){
		
		foreach (Transform origin in origins) {
			GameObject obj = Instantiate (prefab, origin.position, prefab.transform.rotation);
			if (PlayerPrefs.GetInt ("SFX", 1).Equals (0)) {
				if (obj.GetComponent<AudioSource> ()) {
					obj.GetComponent<AudioSource> ().enabled = false;
				}
			}
			if (obj.GetComponent<Rigidbody>()) {
				// A spawned object with a Rigidbody gets an impulse toward the hit object; one
				// without a Rigidbody is parented to the shooter instead.
				Vector3 force = (-origin.position + hitObject.position).normalized;
				obj.GetComponent<Rigidbody> ().AddForce (force * bulletForce, ForceMode.Impulse);
			} else {
				obj.transform.parent = transform;
			}
		}
	}

	void HandleDamage(Transform hitTransform){
		if (damageTimer <= 0) {

			// Damage lands only if the exact collider hit carries ApplyDamageScript, but the timer
			// resets either way.
			if (hitTransform.GetComponent<ApplyDamageScript> ()) {
				hitTransform.GetComponent<ApplyDamageScript> ().ApplyDamage (damageAmt);
			}

			damageTimer = damageTime;
		} else {
			damageTimer -= Time.deltaTime;
		}
	}
}
