using UnityEngine;

/// <summary>
/// The booster menu shown for a new order: start the run without a booster, or with one bought in
/// hard currency, whose pickup then waits ahead of the runner.
/// </summary>
[System.Serializable]
public class StartBoosterManager : MonoBehaviour
{
	private LevelManager levelManager;
	
	// PowerUPsType of each booster button, and its price in hard currency.
	public int[] boosterTypeArr = {1, 2, 3, 4, 5, 6};
	public int[] boosterPriceArr = {1, 1, 1, 2, 2, 1};
	public UILabel[] priceLabelArr;
	public GameObject[] buttonOnArr;
	public GameObject[] buttonOffArr;
	
	public virtual void Awake()
	{
		levelManager = (LevelManager)GetComponent(typeof(LevelManager));
	}
	
	public virtual void RefreshBoosters()
	{
		for(int i = 0; i < boosterPriceArr.Length; i++)
			priceLabelArr[i].text = boosterPriceArr[i].ToString();
	}
	
	public virtual void CheckButtonStatus()
	{
		for(int i = 0; i < boosterPriceArr.Length; i++)
		{
			bool isAffordable = levelManager.CheckHardCurrency(boosterPriceArr[i]);
			buttonOnArr[i].SetActive(isAffordable);
			buttonOffArr[i].SetActive(!isAffordable);
		}
	}
	
	public virtual void StartWithoutBooster()
	{
		levelManager.StartGame(-1);
	}
	
	public virtual void StartWithBooster(string buttonIndex)
	{
		int index = int.Parse(buttonIndex);
		
		if(!levelManager.CheckHardCurrency(boosterPriceArr[index]))
			return;
		
		levelManager.UpdateHardCurrency(-boosterPriceArr[index], true);
		levelManager.StartGame(boosterTypeArr[index]);
	}
}
