using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float angle;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float viewAngle = 24;
	
	float shakeAmount = 0.0015f;
	float shakeTime = .5f;
	public float yAimMin, yAimMax, yMin, yMax;
	public bool shakeNow, canShake;
	CameraShake camShake;
	HeroCtrl pController;
	
	// Use this for initialization
	void Start () {		
		camShake = GetComponent<CameraShake> ();
		pController = target.GetComponent<HeroCtrl> ();
	}

	void Update(){
		float mouseY = CFInput.GetAxis ("Mouse Y");
		if (pController.isAimed) {
			// Mouse Y moves the pitch, kept inside the current range; yAimMax and yMax are the
			// lower bounds despite the names.
			viewAngle -= mouseY;

			if (viewAngle < yAimMax) {
				viewAngle = yAimMax;
			} else if (viewAngle > yAimMin) {
				viewAngle = yAimMin;
			}
		} else if (!pController.isAimed) {
			viewAngle -= mouseY;

			if (viewAngle < yMax) {
				viewAngle = yMax;
			} else if (viewAngle > yMin) {
				viewAngle = yMin;
			}

		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		// Early out if we don't have a target
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y + angle;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Places the camera distance units behind the target on the damped heading.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		
		// Always look at the target
		transform.LookAt (target);	

		// Vertical rot LookAt

		transform.localEulerAngles = new Vector3 (viewAngle, transform.localEulerAngles.y, transform.localEulerAngles.z);

		if (canShake) {
			CameraShake ();
		}
	}

	void CameraShake(){
		if (shakeNow) {
			// Nudges the camera upward each frame for half a second, then waits half a second,
			// repeating.
			transform.localPosition += Vector3.up * shakeAmount;
		}
		shakeTime -= Time.deltaTime;
		if (shakeTime <= 0) {
			shakeNow = true;
			if (shakeTime <= -0.5f) {
				shakeNow = false;
				shakeTime = .5f;
			}
		}
	}
}
