/*
 * Per-level game controller. Start reads the saved level and applies bought power-ups. It
 * activates that level's object, collects its destination and spawn children, then sets the kill
 * target, spawn position and any extra rules for that level. Update runs an optional countdown and
 * refreshes the kill counter. LevelComplete and LevelFailed freeze the car, then after 2 seconds
 * pause the game and show the result panel; a win also adds 30 coins and may unlock the next
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ScriptManager : MonoBehaviour {

	[HideInInspector]
	public float time;

	[HideInInspector]
	public bool startTimer, levelcomplete, levelfailed;
	Transform spawnPoint;

	public GameObject[] 
		levels;

	public GameObject player, mainCam, timeTextImage,
	Car, Joystick,
	levelFailedContainer, levelCompleteContainer, gameUIContainer,
	map, armorHealthBar, flyButton, description, fadeObj;

	public Text timeText, killStreakText;
	public AudioClip levelResultSound;

	[HideInInspector]
	public List<Transform> destinations;

	[HideInInspector]
	public int level;
	[HideInInspector]
	public int killCount, totalKillCount;

	// Use this for initialization
	void Start (){

		level = PlayerPrefs.GetInt ("level", 1);
		PlayerPowerUp ();
		destinations = new List<Transform> ();
		StopBGSound ();

		// level is 1-based, so level 3 activates levels[2]; the saved value must stay within
		// 1..levels.Length.
		levels [level - 1].SetActive (true);

		// SetDestinations must run before SetLevelTasks, which places the player at the spawnPoint
		// it finds.
		SetDestinations ();

		SetLevelTasks ();

		// A HighGraphics value above 0 selects quality index 3, otherwise index 0; the default is
		// 1.
		QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("HighGraphics", 1) > 0 ? 3 : 0);

		if (PlayerPrefs.GetInt ("BGMusic", 1) <= 0) {
			GetComponent<AudioSource> ().Pause ();
		}

		ConsoliAds.Instance.LogScreen (level.ToString());
	}


	public void TogglePlayerThings(bool toggle){
		mainCam.SetActive (toggle);
		map.SetActive (toggle);
	}

	public void StartLevel(){
		// Does nothing if the level object is already active, as it is after Start, so
		// destinations are not collected twice.
		if (!levels [level - 1].activeSelf) {
			levels [level - 1].SetActive (true);

			SetDestinations ();

			SetLevelTasks ();
		}
	}

	void PlayerPowerUp(){
		if (CheckPowerUp ("Health")) {
			player.GetComponent<Health> ().health += 30;
		}
		if (CheckPowerUp ("Damage")) {
			player.GetComponent<ShootingScript> ().damageAmt += 20;
		}
		if (CheckPowerUp ("Armor")) {
			player.GetComponent<Health> ().armorHealth += 50;
			Car.GetComponent<Health> ().armorHealth += 50;
			armorHealthBar.GetComponent<Slider> ().value = 1;
			armorHealthBar.transform.parent.gameObject.SetActive (true);
		
		}
	}

	bool CheckPowerUp(string pName){
		return PlayerPrefs.GetInt ("Powerup"+pName, 0) >= 1;
	}

	// Update is called once per frame
	void Update () {
		if (startTimer) {
			CheckTimer ();
		}
		SetKillStreakText ();
	}

	public void DoFade(){
		GameObject fade = Instantiate (fadeObj, transform.position, Quaternion.identity);

		Destroy (fade, 2);
	}
	
	public void SetPlayerHealth(float health){
		player.GetComponent<Health>().health = health;
		// The bar assumes health on a 0–100 scale: a health of 50 gives a slider value of 0.5.
		player.GetComponent<Health>().playerHealthBar.GetComponent<Slider> ().value = health / 100;
	}

	void SetKillStreakText(){
		if (totalKillCount > 0) {
			killStreakText.text = killCount + " / " + totalKillCount;
		} else {
			// A level with no kill target hides the whole counter panel.
			killStreakText.transform.parent.gameObject.SetActive (false);
		}
	}

	void SetLevelTasks(){
		// Levels outside 1–10 match no case, which leaves the player unplaced and totalKillCount
		// at 0.
		switch (level) {
		case 1:
			SetStartPosition (player);
			totalKillCount = 3;
			break;
		case 2:
			SetStartPosition (player);
			totalKillCount = 3;
			break;
		case 3:
			SetStartPosition (player);
			totalKillCount = 4;
			flyButton.SetActive (true);
			break;
		case 4:
			SetStartPosition (player);
			totalKillCount = 6;
			break;
		case 5:
			SetStartPosition (player);
			totalKillCount = 1;
			break;
		case 6:
			SetStartPosition (player);
			// Level 6 is the timed level: 50 health and 4 kills within 120 seconds, with the fly
			// button shown.
			SetPlayerHealth (50f);
			totalKillCount = 4;
			startTimer = true;
			timeTextImage.SetActive (true);
			time = 120f;
			flyButton.SetActive (true);
			break;
		case 7:
			SetStartPosition (player);
			totalKillCount = 4;
			break;
		case 8:
			SetStartPosition (player);
			totalKillCount = 7;
			break;
		case 9:
			SetStartPosition (player);
			totalKillCount = 1;
			break;
		case 10:
			SetStartPosition (player);
			totalKillCount = 7;
			break;
		}
	}

	IEnumerator WaitForDescription(float time, string Text){
		yield return new WaitForSeconds (time);
		description.SetActive (true);
		description.GetComponentInChildren<Text> ().text = Text;
		yield return new WaitForSeconds (4f);
		description.SetActive (false);
	}

	void SetDestinations (){

		GameObject currentLevel = levels [level - 1];
		foreach (Transform child in currentLevel.transform) {
			// Only direct children of the level object are checked, and the last StartPoint child
			// found wins.
			if (child.tag.Equals ("destination")) {
				destinations.Add (child);
			} else if (child.CompareTag ("StartPoint")) {
				spawnPoint = child;
			}
		}
		SetDestinationLight ();

	}

	void SetDestinationLight(){
		// The light marks the first destination found; an object named DestinationLight must exist
		// in the scene.
		if (destinations.Count > 0) {
			GameObject desLight = GameObject.Find ("DestinationLight");
			desLight.transform.position = destinations [0].position;
		}
	}

	void SetStartPosition(GameObject main){		
		main.transform.position = spawnPoint.position;
		main.transform.rotation = spawnPoint.rotation;
	}



	void SetTimeText(){
		// For example, a time of 125.4 shows "2 : 5", because seconds are not zero-padded.
		timeText.text = Mathf.Floor (time / 60) + " : " + Mathf.Floor (time % 60);
	}

	IEnumerator WaitForLevelResultUI(float time, GameObject resultContainer){
		// The car freezes at once, but the UI waits time seconds of scaled time; timeScale is set
		// to 0 only after that wait, so the wait can end.
		Car.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		Car.transform.GetChild (6).gameObject.SetActive (false);
		yield return new WaitForSeconds (time);
		map.SetActive (false);
		gameUIContainer.SetActive (false);
		Time.timeScale = 0;
		resultContainer.SetActive (true);
		if (PlayerPrefs.GetInt ("BGMusic", 1) > 0) {
			SetLevelResultSound ();
		}
	}

	void SetLevelResultSound(){
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = levelResultSound;
		source.volume = 1;
		source.Play ();
	}

	void WinCameraChange(){
		GameObject mainCam = GameObject.Find ("Main Camera");
		if (mainCam) {
			mainCam.GetComponent<SmoothFollow> ().angle = 180;
		}
	}

	void StopBGSound(){
		if (GameObject.Find ("SoundManager")) {
			GameObject.Find ("SoundManager").GetComponent<AudioSource> ().Stop ();
		}
	}

	void CheckTimer(){
		// Counts down by frame time. When time runs out while the timer is on, it is clamped to 0,
		// the timer stops and the level fails once.
		if (time > 0 && startTimer) {
			SetTimeText ();
			time -= Time.deltaTime;
		} else if(startTimer){
			time = 0;
			startTimer = false;
			LevelFailed ();
		}
	}

	public void LevelComplete(){
		StartCoroutine (WaitForLevelResultUI(2, levelCompleteContainer));
		print ("level Complete");
		levelcomplete = true;
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + 30);
		ConsoliAds.Instance.ShowInterstitial (4);
		UpdateLevel ();
	}

	public void LevelFailed(){
		StartCoroutine (WaitForLevelResultUI(2, levelFailedContainer));
		levelfailed = true;
		print ("level failed");
		ConsoliAds.Instance.ShowInterstitial (5);
	}

	void UpdateLevel(){
		print ("win level " + level);
		int unlockedLevels = PlayerPrefs.GetInt ("UnlockedLevels", 1);
		// Only winning the highest unlocked level unlocks another; replaying an earlier level
		// leaves the count unchanged.
		if (level >= unlockedLevels) {
			PlayerPrefs.SetInt ("UnlockedLevels", (unlockedLevels + 1));
		}
		PlayerPrefs.Save ();
	}
}
