/*
 * Keeps one rotation speed, saved as PlayerRotation with a default of 90 and shared by the player
 * and robot controllers. The slider starts from this value, and SetSensitivity writes it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivityHandler : MonoBehaviour {

	Slider sensitivitySlider;
	public HeroCtrl robot, player;

	// Use this for initialization
	void Start () {
		

		sensitivitySlider = GetComponent<Slider> ();
		player.rotSpeed = PlayerPrefs.GetFloat ("PlayerRotation", 90f);
		robot.rotSpeed = PlayerPrefs.GetFloat ("PlayerRotation", 90f);
		sensitivitySlider.value = PlayerPrefs.GetFloat ("PlayerRotation", 90f);
	}
	
	public void SetSensitivity(){
		// The slider value is floored before use, so 87.6 becomes 87.
		float currentValue = Mathf.Floor (sensitivitySlider.value);
		player.rotSpeed = currentValue;
		robot.rotSpeed = currentValue;
		PlayerPrefs.SetFloat("PlayerRotation", currentValue);
	}

}
