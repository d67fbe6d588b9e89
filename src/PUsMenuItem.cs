/*
 * Keeps one upgrade row's labels and buttons in step with the Database arrays at PUsIndex.
 * Initialize must run first, since it loads curLevel and computes upgradePrice, which UpgradePus
 * and UpdateStatus then read. Each upgrade adds 0.5 seconds to the stored timer, raises the price
 * by 100, saves the level to PlayerPrefs and charges the pre-upgrade price through levelManager.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PUsMenuItem:MonoBehaviour{
public int PUsIndex;
public LevelManager levelManager;
public UILabel refLabel_Second;
public GameObject secLabelGroup;
public UILabel curSecLabel;
public UILabel startBoostMenuCurSecLabel;
public UILabel L_startBoostMenuCurSecLabel;
public UILabel nextSecLabel;
public GameObject upgradeButton;
public GameObject nullButton;
public GameObject maxButton;
public UILabel maxSecLabel;
private int curLevel;
/// <summary>
/// Reaching this level hides the upgrade controls and shows the max button instead.
/// </summary>
private int maxLevel = 21;
public UILabel[] priceLabelArr;
private float basePrice = 100;
private float upgradePrice;
public UIPlayTween trigger_UpgradeLight;

public IEnumerator Initialize(){
	curLevel = Database.Instance.PUsLevel_Arr[PUsIndex];
	if(curLevel>=maxLevel){
		secLabelGroup.SetActive(false);
		upgradeButton.SetActive(false);
		nullButton.SetActive(false);
		maxButton.SetActive(true);
		yield return new WaitForEndOfFrame();
		maxSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
		startBoostMenuCurSecLabel.text = maxSecLabel.text;
		L_startBoostMenuCurSecLabel.text = startBoostMenuCurSecLabel.text;
	}
	else{
		maxButton.SetActive(false);
		upgradePrice = basePrice;
		// Price is 100 plus 100 for each level above 1. For example, level 3 gives 100 + 100 + 100
		// = 300, while level 0 or 1 stays at 100.
		for(var i=1; i<curLevel; i++) upgradePrice+=100;
		foreach(UILabel priceLabel in priceLabelArr) priceLabel.text = upgradePrice.ToString();
		yield return new WaitForEndOfFrame();
		curSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
		startBoostMenuCurSecLabel.text = curSecLabel.text;
		L_startBoostMenuCurSecLabel.text = startBoostMenuCurSecLabel.text;
		// The preview shows the timer one upgrade ahead, which is the current value plus the 0.5
		// that UpgradePus adds.
		nextSecLabel.text = (Database.Instance.PUsTimer_Arr[PUsIndex]+0.5f) + refLabel_Second.text;
	}
}

public void UpgradePus(){
	// If the row is capped or cannot be afforded, nothing changes and nothing is charged.
	if(curLevel>=maxLevel || !levelManager.CheckSoftCurrency(upgradePrice)) return;
	// The price is kept before it is raised below, so the charge is the pre-upgrade amount.
	var tmpUpgradePrice = upgradePrice;
	curLevel++;
	Database.Instance.PUsLevel_Arr[PUsIndex] = curLevel;
	// The level is saved under a key that ends with the item index, so each item keeps its own
	// level.
	PlayerPrefs.SetInt("PUsLevel_Index"+PUsIndex, curLevel);
	Database.Instance.PUsTimer_Arr[PUsIndex]+= 0.5f;
	curSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
	startBoostMenuCurSecLabel.text = curSecLabel.text;
	L_startBoostMenuCurSecLabel.text = startBoostMenuCurSecLabel.text;
	if(curLevel>=maxLevel){
		secLabelGroup.SetActive(false);
		upgradeButton.SetActive(false);
		nullButton.SetActive(false);
		maxButton.SetActive(true);
		maxSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
	}
	else{
		maxButton.SetActive(false);
		nextSecLabel.text = (Database.Instance.PUsTimer_Arr[PUsIndex]+0.5f) + refLabel_Second.text;
		upgradePrice+=100;
		foreach(UILabel priceLabel in priceLabelArr) priceLabel.text = upgradePrice.ToString();
	}
	levelManager.UpdateSoftCurrency(-tmpUpgradePrice, true);
	// Plays the upgrade highlight by sending the tween trigger an OnClick message.
	trigger_UpgradeLight.SendMessage("OnClick");
}

public bool UpdateStatus(){
	// A capped item returns false and leaves its buttons as they are.
	if(curLevel>=maxLevel) return false;
	if(levelManager.CheckSoftCurrency(upgradePrice)){
		upgradeButton.SetActive(true);
		nullButton.SetActive(false);
		return true;
	}
	else{
		upgradeButton.SetActive(false);
		nullButton.SetActive(true);
		return false;
	}
}

/// <summary>
/// The labels are rebuilt from refLabel_Second's current text, so they pick up a changed suffix.
/// This relies on curLevel having been set by Initialize.
/// </summary>
public void UpdateLanguage(){
	if(curLevel>=maxLevel){
		maxSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
		startBoostMenuCurSecLabel.text = maxSecLabel.text;
		L_startBoostMenuCurSecLabel.text = startBoostMenuCurSecLabel.text;
	}
	else{
		curSecLabel.text = Database.Instance.PUsTimer_Arr[PUsIndex] + refLabel_Second.text;
		startBoostMenuCurSecLabel.text = curSecLabel.text;
		L_startBoostMenuCurSecLabel.text = startBoostMenuCurSecLabel.text;
		nextSecLabel.text = (Database.Instance.PUsTimer_Arr[PUsIndex]+0.5f) + refLabel_Second.text;
	}
}
}
