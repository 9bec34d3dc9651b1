// Stand-in for the ad service: it prints what was asked, shows no ad and grants nothing.
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance { get; } = new ConsoliAds();

	public void LogScreen(string screen) => Debug.Log("ConsoliAds: screen " + screen);

	public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial asked at " + sceneIndex + ", none shown");

	public void ShowRewardedVideo(int sceneIndex) => Debug.Log("ConsoliAds: rewarded video asked at " + sceneIndex + ", none shown, nothing granted");
}
