/*
 * Power-up shop screen: Start clears all three power-up flags, sets a warning based on the saved
 * level and loads the coin total. Purchase spends coins and sets a Powerup flag that ScriptManager
 * reads when the level starts. StartGame shows loading, begins loading MainGame and plays a
 * car-to-robot animation meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class PowerUpHandlerScript : MonoBehaviour {

	public Text coinsText, powerUpWarningText;
	public GameObject warningPanel, loading, backBtn, Robot, car;
	public GameObject[] powerUpBtns;

	public int totalCoins;

	// Use this for initialization
	void Start () {
		ResetPowerUps ();
		CheckForPowerUpNeeded ();

		totalCoins = PlayerPrefs.GetInt ("TotalCoins", 0);
		UpdateCoins ();
	}

	void CheckForPowerUpNeeded(){
		int level = PlayerPrefs.GetInt ("level", 1);
		// Levels 1–2 need nothing, levels 3–5 ask for one power-up, and level 6 and above ask for
		// two.
		if (level > 2 && level <= 5) {
			SetWarningTextForPowerUp (true, false);
		} else if (level > 5) {
			SetWarningTextForPowerUp (true, true);
		} else if (level <= 2) {
			SetWarningTextForPowerUp (false, false);
		}
	}

	void SetWarningTextForPowerUp(bool isPowerUpNeeded, bool isMore){
		if (isPowerUpNeeded) {			
			powerUpWarningText.GetComponent<TweenScale> ().enabled = true;
			powerUpWarningText.color = Color.red;
			if (!isMore) {
				powerUpWarningText.text = "Buy atleast one of them to clear the level easily!";
			} else {
				powerUpWarningText.text = "Buy atleast two of them to clear the level easily!";
			}

		} else {
			powerUpWarningText.text = "No powerup is needed for that level.";
		}
	}

	void ResetPowerUps(){
		PlayerPrefs.SetInt ("PowerupHealth", 0);
		PlayerPrefs.SetInt ("PowerupDamage", 0);
		PlayerPrefs.SetInt ("PowerupArmor", 0);
	}

	public void UpdateCoins(){
		coinsText.text = totalCoins.ToString ();
	}


	/// <summary>
	/// item is a space-separated "Name Cost Id" string; for example, "Health 50 1" costs 50, saves
	/// PowerupHealth as 1 and animates powerUpBtns[0], since Id is 1-based.
	/// </summary>
	public void Purchase(string item){
		string[] powerUpInfo = item.Split (' ');
		string powerUpName;
		int powerUpCost, powerUpId;
		powerUpName = powerUpInfo [0];
		powerUpCost = int.Parse(powerUpInfo [1]);
		powerUpId = int.Parse(powerUpInfo[2]);

		// With too few coins, nothing is saved and only the warning panel opens.
		if (totalCoins >= powerUpCost) {
			totalCoins = totalCoins - powerUpCost;

			PlayerPrefs.SetInt ("TotalCoins", totalCoins);
			PlayerPrefs.SetInt ("Powerup"+powerUpName, 1);
			UpdateCoins ();
			backBtn.SetActive (false);
			powerUpBtns[powerUpId - 1].GetComponent<TweenScale> ().enabled = true;
			powerUpBtns[powerUpId -1].transform.GetChild (0).gameObject.SetActive (false);
		} else {
			warningPanel.SetActive (true);
		}
	}

	public void OkPressed(){
		warningPanel.SetActive (false);
	}

	public void WatchRewardedVideo(){
		ConsoliAds.Instance.ShowRewardedVideo (6);
	}

	public void BacktoLevelSelect(){
		SceneManager.LoadScene ("LevelSelect");
	}

	public void StartGame(){
		loading.SetActive (true);
		StartCoroutine (CarToRobotTransformation ());
	}

	IEnumerator CarToRobotTransformation(){
		yield return new WaitForSeconds (1f);
		// The load is not awaited; the steps below run on this screen only until the new scene
		// replaces it.
		SceneManager.LoadSceneAsync ("MainGame");
		yield return new WaitForSeconds (3f);
		car.SetActive (false);
		Robot.SetActive (true);
		Robot.GetComponent<Animator> ().SetTrigger ("carToR");
		yield return new WaitForSeconds (4.6f);
		Robot.transform.localPosition += new Vector3 (0, 25, 0);
	}
}
