using UnityEngine;

/// <summary>
/// Moves the time of day on in step with the music's four-part cycle (the fourth part is night, with
/// the street lights on), and applies the shadow setting, which is off in the headset mode.
/// </summary>
[System.Serializable]
public class DayManager : MonoBehaviour
{
	private GuiManager guiManager;
	private FlatManager flatManager;
	
	public Light sunLight;
	public Color[] dayColorArr = {new Color(1, 1, 1), new Color(1, 0.9f, 0.75f), new Color(1, 0.6f, 0.4f), new Color(0.3f, 0.35f, 0.6f)};
	private int dayIndex;
	private int shadowSetting;
	private bool isVrOn;
	
	public virtual void Awake()
	{
		guiManager = (GuiManager)GetComponent(typeof(GuiManager));
		flatManager = (FlatManager)GameObject.FindWithTag("FlatManager").GetComponent(typeof(FlatManager));
		
		shadowSetting = PlayerPrefs.GetInt("ShadowSetting", 1);
	}
	
	public virtual void Start()
	{
		UpdateDayTime(false);
	}
	
	public virtual void UpdateDayTime(bool isNext)
	{
		if(isNext)
			dayIndex = (dayIndex + 1) % dayColorArr.Length;
		
		sunLight.color = dayColorArr[dayIndex];
		flatManager.SetStreetLights(dayIndex == 3);
	}
	
	public virtual void InitShadow(bool t_IsVrOn)
	{
		isVrOn = t_IsVrOn;
		
		bool isOn = shadowSetting == 1 && !isVrOn;
		sunLight.shadows = isOn ? LightShadows.Soft : LightShadows.None;
		
		guiManager.SettingMenu.mainMenu_ShadowOn.SetActive(shadowSetting == 1);
		guiManager.SettingMenu.mainMenu_ShadowOff.SetActive(shadowSetting != 1);
	}
	
	public virtual void SwitchShadow()
	{
		shadowSetting = 1 - shadowSetting;
		PlayerPrefs.SetInt("ShadowSetting", shadowSetting);
		
		InitShadow(isVrOn);
	}
}
