/*
 * Chooses an ad provider for interstitials and rewarded videos, shows the chosen ad, and pays out
 * rewards. Each Get_ method asks the Unity Ads wrapper whether it is ready, picks from the ready
 * list, and stores the pick in curInterAD or curRewardedVideo. The matching Show_ method plays
 * that pick, or runs Get_ again when nothing is stored. A rewarded show first maps its request
 * string to curRewardVideoType, which Reward_RewardedVideo later reads to grant coins, gold or
 * time before clearing it and picking again. While isInVRMode is set, the Get_, Show_ and icon
 * methods return at once.
 */
using UnityEngine;
using System.Collections;


public class ADsManager : MonoBehaviour 
{
	private LevelManager levelManager;
	private GuiManager guiManager;
	private bool isInVRMode;
	
	public Fang_UnityADsManager fang_UnityAdsManager;
	
	private string[] curInterADs = new string[2];
	private string curInterAD;
	
	private string[] curRewardedVideos = new string[4];
	private string curRewardedVideo;
	
	/// <summary>
	/// -1 means no reward is pending. 0 is soft currency, 1 hard currency and 2 extra time, set
	/// from the request string by Get_CurRewardType.
	/// </summary>
	private int curRewardVideoType = -1;
		
	public void Init(LevelManager levelManager, GuiManager guiManager)
	{
		this.levelManager = levelManager;
		this.guiManager = guiManager;
	}
	
	
	
	//ADs
	public void Get_Interstitial()
	{
		if (isInVRMode)
			return;
		
		int count = 0;
		
		if (fang_UnityAdsManager.IsReady_Interstitial())
		{
			curInterADs[count] = "UnityADs";
			count++;
		}
		
		// Random.Range with int bounds excludes the upper bound, so when count is 1, index 0 is
		// always picked.
		if (count > 0)
			curInterAD = curInterADs[Random.Range(0, count)];
		else
			curInterAD = null;
			
	}
	
	public void Show_Interstitial()
	{
		if (isInVRMode)
			return;
			
		// When nothing is chosen, this call only refreshes the choice and shows nothing; a later
		// call can then show the ad.
		if (curInterAD == null)
		{
			Get_Interstitial();
		}
		else
		{
			switch (curInterAD)
			{
				case "UnityADs" : fang_UnityAdsManager.Show_Interstitial();
					break;
					
				default : print("Something is wrong in ADsManager.Show_Interstitial");
					break;
			}
		}
	}
	
	
	
	
	
	
	
	public void Get_RewardedVideo()
	{
		if (isInVRMode)
			return;
		
		int count = 0;
	
		if (fang_UnityAdsManager.IsReady_RewardedVideo())
		{
			curRewardedVideos[count] = "UnityADs";
			count ++;
		}
		
		if (count > 0)
		{
			curRewardedVideo = curRewardedVideos[Random.Range(0, count)];
			Set_RewardedVideoNewIcon(true);
		}
		else
		{
			curRewardedVideo = null;
			Set_RewardedVideoNewIcon(false);
		}
	}
	
	public void Show_RewardedVideo(string str)
	{
		if (isInVRMode)
			return;
		
		Get_CurRewardType(str);
			
		// No video is ready: refresh the pick, send OnClick to the HUD pause button for a Time
		// request, and show the warning.
		if (curRewardedVideo == null)
		{
			Get_RewardedVideo();
			
			if (curRewardVideoType == 2)
				guiManager.HUD.hud_PauseButton.SendMessage("OnClick");
		
			levelManager.ShowWarning_RewardVideo();
		}	
		else
		{
			// A video is about to play. A Time request pauses the game, which the reward undoes
			// with ResumeGame; the icon is hidden and the music stays muted until
			// Reward_RewardedVideo resumes it.
			if (curRewardVideoType == 2)
				levelManager.PauseGame();
			
			Set_RewardedVideoNewIcon(false);
			
			AudioManager.Instance.RewardVideoBGMMute();
			
			switch (curRewardedVideo)
			{		
				case "UnityADs" : fang_UnityAdsManager.Show_RewardedVideo();
					break;
					
				default : print("Something is wrong in ADsManager.Show_RewardedVideo");
					break;
			}
		}
	}
	
	public void Set_RewardedVideoNewIcon(bool isShow)
	{
		if (isInVRMode)
			return;
		
		// Unity's bool conversion skips the update when guiManager is unset or destroyed. The
		// Ready icons follow isShow and the Buffer icons get the opposite.
		if (guiManager)
		{
			guiManager.MainMenu.newIcon_Video.SetActive(isShow);
			guiManager.MainMenu.newIcon_Video_CashButton_Ready.SetActive(isShow);
			guiManager.MainMenu.newIcon_Video_CashButton_Buffer.SetActive(!isShow);
			guiManager.MainMenu.newIcon_Video_GoldButton_Ready.SetActive(isShow);
			guiManager.MainMenu.newIcon_Video_GoldButton_Buffer.SetActive(!isShow);
			guiManager.HUD.hud_RewardVideo_Time.SetActive(isShow);
		}
	}
	
	public IEnumerator Reward_RewardedVideo()
	{
		StartCoroutine(AudioManager.Instance.RewardVideoBGMResume());
		
		switch (curRewardVideoType)
		{
			case 0 : levelManager.UpdateSoftCurrency(50, true);
					guiManager.HUD.notificationDesLabelKey.key = "Notification_GetCoin";
					// Turning the notification off and then on runs its enable logic again even if
					// it is already showing. The 0.05 s wait comes between setting the key and
					// appending the amount to the label text.
					guiManager.HUD.notificationObj.SetActive(false);
					guiManager.HUD.notificationObj.SetActive(true);
					yield return new WaitForSeconds(0.05f);
					guiManager.HUD.notificationDesLabel.text += " " + 50;
				break;
			
			case 1 : levelManager.UpdateHardCurrency(5, true);
					guiManager.HUD.notificationDesLabelKey.key = "Notification_GetGold";
					guiManager.HUD.notificationObj.SetActive(false);
					guiManager.HUD.notificationObj.SetActive(true);
					yield return new WaitForSeconds(0.05f);
					guiManager.HUD.notificationDesLabel.text += " " + 5;
				break;
			
			case 2 : levelManager.ResumeGame();
					levelManager.GetExtraTime(1);
				break;
					
			default : print("something is wrong in ADsManager.Reward_RewardedVideo");
				break;
		}
		
		// Clearing the type and picking again gets ready for the next request and refreshes the
		// new-video icons.
		Reset_CurRewardVideoType();
		
		Get_RewardedVideo();
	}
	
	public void Reset_CurRewardVideoType() {curRewardVideoType = -1;}
	
	public void Get_CurRewardType(string str)
	{
		switch (str)
		{
			case "SoftCurrency" : curRewardVideoType = 0;
				break;
			
			case "HardCurrency" : curRewardVideoType = 1;
				break;
		
			case "Time" : curRewardVideoType = 2;
				break;
			
			// An unknown string leaves curRewardVideoType as it was.
			default : print("something is wrong");
				break;
		}
	}
	
	public void SetADsVrMode(bool state)
	{
		// The icons are hidden before the flag is set, because Set_RewardedVideoNewIcon returns
		// early once isInVRMode is true. Leaving VR picks both ad types again.
		if (state)
		{
			Set_RewardedVideoNewIcon(false);
			isInVRMode = true;
		}
		else
		{
			isInVRMode = false;
			
			Get_Interstitial();
			Get_RewardedVideo();
		}
	}
	
	
	
}
