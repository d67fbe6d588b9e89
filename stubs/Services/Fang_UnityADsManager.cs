// Stand-in for the ad service: it always has ads unless told otherwise, and when a rewarded video has
// played it calls ADsManager.Reward_RewardedVideo back, as the service's finished callback does.
using UnityEngine;

public class Fang_UnityADsManager : MonoBehaviour
{
	public bool hasAds = true;

	public bool IsReady_Interstitial() { return hasAds; }
	public bool IsReady_RewardedVideo() { return hasAds; }

	public void Show_Interstitial() { print("ad: interstitial"); }

	public void Show_RewardedVideo()
	{
		print("ad: rewarded video");
		SendMessage("Reward_RewardedVideo");
	}
}
