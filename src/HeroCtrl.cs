/*
 * Turns and moves the hero each frame from CFInput axes, flips aiming and the crosshair on each
 * new Fire2 press, and calls DoShooting every frame aiming is on and Fire1 is held.
 */
using UnityEngine;

public class HeroCtrl : MonoBehaviour {

	public float rotSpeed = 90f;
	public float moveSpeed = 5f;
	public GameObject crossHair;

	[HideInInspector]
	public bool isAimed, doAtk1Down, doAtk1;

	bool fire2Held;
	ShootingScript shooting;

	void Start () {
		shooting = GetComponent<ShootingScript> ();
		crossHair.SetActive (isAimed);
	}

	void Update () {
		transform.rotation = transform.rotation * Quaternion.Euler (0, CFInput.GetAxis ("Mouse X") * rotSpeed * Time.deltaTime, 0);
		transform.position += transform.rotation * new Vector3 (CFInput.GetAxis ("Horizontal"), 0, CFInput.GetAxis ("Vertical")) * moveSpeed * Time.deltaTime;

		bool fire1 = CFInput.GetButton ("Fire1");
		// True only on a hold's first frame, as doAtk1 still holds last frame's value.
		doAtk1Down = fire1 && !doAtk1;
		doAtk1 = fire1;

		bool fire2 = CFInput.GetButton ("Fire2");
		if (fire2 && !fire2Held) {
			isAimed = !isAimed;
			crossHair.SetActive (isAimed);
		}
		fire2Held = fire2;

		if (isAimed && doAtk1) {
			shooting.DoShooting ();
		}
	}
}
