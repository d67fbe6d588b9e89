/*
 * Runs the level countdown and the global game speed. InitTime sets the starting time from a
 * target distance, and GetNewTarTime and GetExtraTime add to it. Update counts it down, redraws
 * the HUD label once per whole second and finishes the level at zero. The speed methods set
 * Time.timeScale, and SaveGameSpeed and ReviveGameSpeed pair up to restore speed through a
 * slow-motion ramp.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeManager : MonoBehaviour
{
	private LevelManager levelManager;
	private GuiManager guiManager;
	
	private float lifeTimer;
	private int lifeTimerCheck;
	private float curTimeCostPerUnit;
	private float minTimeCostPerUnit = 0.09f;
	
	private float gameSpeed = 1;
	private float savedGameSpeed;
	[HideInInspector]
	public bool isMaxSpeed;
	
	private int intSec;
	private int min;
	private int sec;
	private string timeStr;
	
	private bool isEnoughTime = true;
	
	public void Awake()
	{
		levelManager = (LevelManager)GetComponent(typeof(LevelManager));
		guiManager = (GuiManager)GetComponent(typeof(GuiManager));
		
		// Update does nothing until something enables this component, which should happen after
		// InitTime.
		enabled = false;
	}
	
	public void Update()
	{
		// Time.deltaTime is scaled, so a higher gameSpeed drains the timer faster.
		lifeTimer -= Time.deltaTime;
		
		if(lifeTimer <= 0)
		{
			lifeTimer = 0;
			timeStr = "00:00";
			guiManager.HUD.hud_LifeTimerLabel.text = timeStr;
			AudioManager.Instance.Play("TimesUp");
			// Order type 2 counts running out of time as a success, and every other type as a
			// failure.
			if(levelManager.GetCurOrderType() == 2)
				levelManager.isLevelSuccess = true;
			else
				levelManager.isLevelSuccess = false;
			levelManager.LevelFinished();
		}
		else
		{
    		// lifeTimerCheck is the next whole second to show. With lifeTimer at 30 the label
    		// updates at once, the check drops to 29, and the next redraw comes at 29.
    		if(lifeTimer <= lifeTimerCheck)
    		{
    			lifeTimerCheck -= 1;
    			UpdateTimeLabel();
    		}
		}
	}
	
	public void UpdateTimeLabel()
	{
			// Rounds up so 75.3 shows as 76, giving min 1, sec 16 and "01:16".
			intSec = Mathf.CeilToInt(lifeTimer);
			min = intSec / 60;
			sec = intSec - min*60;
			
			if(min <= 9)
				timeStr = "0" + min + ":";
			else
				timeStr = min + ":";
			
			if(sec <= 9)
				timeStr += "0" + sec;
			else
				timeStr += sec;
			
			guiManager.HUD.hud_LifeTimerLabel.text = timeStr;
			
			// The colour and hurry label switch only when crossing 10 seconds, but the countdown
			// sound plays on every redraw below 10.
			if(lifeTimer >= 10)
			{
				if(isEnoughTime == false)
				{
					isEnoughTime = true;
					guiManager.HUD.hud_LifeTimerFG.color = new Color(0.2f,0.2f,0.25f);
					guiManager.HUD.hud_HurryUpLabel.SetActive(false);
				}
			}
			else
			{
				if(isEnoughTime == true)
				{
					isEnoughTime = false;
					guiManager.HUD.hud_LifeTimerFG.color = new Color(0.5f,0,0);
					guiManager.HUD.hud_HurryUpLabel.SetActive(true);
				}
				AudioManager.Instance.Play("TimerCountDown");
			}
	}
	
	public void InitTime(int t_TarDis, bool t_IsRevive)
	{
		curTimeCostPerUnit = Database.Instance.timeCostPerUnit;
		// With t_TarDis 500 and a cost of 0.1 this gives 50 seconds, and a revive adds 15.
		lifeTimer = Mathf.Floor(t_TarDis * curTimeCostPerUnit);
		if(t_IsRevive)
		{
			lifeTimer += 15;
			ShowHUDExtraTimePanel(lifeTimer);
		}
		lifeTimerCheck = (int)lifeTimer;
	}
	
	public void GetNewTarTime(int t_TarDis)
	{
		// Each new target makes time per unit 0.005 cheaper: a cost of 0.1 becomes 0.095, so a
		// distance of 400 yields 38 seconds.
		if(curTimeCostPerUnit > minTimeCostPerUnit)
			curTimeCostPerUnit -= 0.005f;
		
		int t_NewTime = (int)Mathf.Floor(t_TarDis * curTimeCostPerUnit);
		lifeTimer = Mathf.CeilToInt(lifeTimer + t_NewTime);
		lifeTimerCheck = (int)lifeTimer;
		
		guiManager.HUD.hud_NextOrderTime.text = guiManager.HUD.hud_Ref_NextOrderTime.text + t_NewTime + guiManager.HUD.hud_Ref_NextOrderSecond.text;
		
	}
	
	public void GetExtraTime(int type)
	{
		float t_extraTime;
		// Type 0 uses the database power-up time, and any other type gives a fixed 10.
		if(type == 0)
			t_extraTime =  Database.Instance.PUsTimer_Arr[0];
		else
			t_extraTime = 10;
		
		lifeTimer += t_extraTime;
		lifeTimer = Mathf.CeilToInt(lifeTimer);
		
		lifeTimerCheck = (int)lifeTimer;
		AudioManager.Instance.Play("NewOrder");
		ShowHUDExtraTimePanel(t_extraTime);
		UpdateTimeLabel();
	}
	
	public void ShowHUDExtraTimePanel(float t_Time)
	{
		guiManager.HUD.hud_BonusTimeLabel.text = "+" + t_Time + guiManager.HUD.hud_Ref_NextOrderSecond.text;
		// Turning the object off then on reactivates it even when it is already showing.
		guiManager.HUD.hud_BonusTimeLabelObj.SetActive(false);
		guiManager.HUD.hud_BonusTimeLabelObj.SetActive(true);
	}
	
	public int GetTimeLeft()
	{
		return (int)Mathf.Ceil(lifeTimer);
	}
	
	public void ResetGameSpeed()
	{
		gameSpeed = 1;
		Time.timeScale = gameSpeed;
		isMaxSpeed = false;
	}
	
	public void InitSpeedUpLevel1()
	{
		// The speed-up levels add to the current speed without the 1.8 cap or setting isMaxSpeed.
		gameSpeed += 0.2f;
		Time.timeScale = gameSpeed;
		AudioManager.Instance.Play("NewOrder");
		levelManager.StartUpSpeedUpView();
	}
	
	public void InitSpeedUpLevel2()
	{
		gameSpeed += 0.5f;
		Time.timeScale = gameSpeed;
		AudioManager.Instance.Play("NewOrder");
		levelManager.StartUpSpeedUpView();
	}
	
	public void AddGameSpeed()
	{
		gameSpeed += 0.03f;
		// Starting from 1, about 27 calls reach the 1.8 cap.
		if(gameSpeed >= 1.8f)
		{
			gameSpeed = 1.8f;
			isMaxSpeed = true;
		}
		Time.timeScale = gameSpeed;
	}
	
	public void SaveGameSpeed()
	{
		savedGameSpeed = gameSpeed;
		gameSpeed = 1f;
		Time.timeScale = gameSpeed;
	}
	
	public void ReviveGameSpeed()
	{
		gameSpeed = savedGameSpeed;
		StartCoroutine("SlowMotionEffect");
	}
	
	public IEnumerator SlowMotionEffect()
	{
		Time.timeScale = 0.2f;
		while (Time.timeScale < gameSpeed)
		{
    		// The increment is scaled delta time, so the ramp speeds up as timeScale rises.
    		Time.timeScale += Time.deltaTime;
    		yield return null;
		}
		Time.timeScale = gameSpeed;
	}
	
	public void StopSlowMotionEffect()
	{
		// Stops only while the ramp is still below target, leaving timeScale wherever it stopped.
		if(Time.timeScale < gameSpeed)
			StopCoroutine("SlowMotionEffect");
	}
	
}
