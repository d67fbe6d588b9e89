/*
 * Sells the food carts one at a time. Database.Instance.propertyLevel counts the carts owned
 * beyond the first. BuyProperty raises that level by one when the next price is affordable, saves
 * it, unlocks that cart's food recipe and an order, refreshes the labels and cart models, then
 * charges the price. Initialize must run before CheckNotification, because CheckNotification
 * relies on the GuiManager that Initialize fetches from the same object. CheckNotification shows
 * exactly one of the buy, can't-afford and max controls.
 */
using UnityEngine;

/// <summary>
/// The food carts: buying the next one in soft currency unlocks its food for orders.
/// </summary>
[System.Serializable]
public class PropertyManager : MonoBehaviour
{
	public LevelManager levelManager;
	public OrderManager orderManager;
	private GuiManager guiManager;
	
	// Price of each property; property 0 is owned from the start.
	public float[] propertyPriceArr = {0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000};
	public GameObject[] propertyModelArr;
	
	public UILocalize nextNameLabel;
	public UILabel priceLabel;
	public UILabel levelLabel;
	public GameObject buyButton;
	public GameObject nullButton;
	public GameObject maxGroup;
	
	public virtual void Initialize()
	{
		guiManager = (GuiManager)GetComponent(typeof(GuiManager));
		
		UpdateLanguage();
		CheckNotification();
	}
	
	public virtual bool IsMax()
	{
		return Database.Instance.propertyLevel >= propertyPriceArr.Length - 1;
	}
	
	public virtual void CheckNotification()
	{
		// IsMax is checked first so the price array is never indexed past its end; with the ten
		// default prices, level 9 would otherwise read index 10.
		bool isAffordable = !IsMax() && levelManager.CheckSoftCurrency(propertyPriceArr[Database.Instance.propertyLevel + 1]);
		
		buyButton.SetActive(!IsMax() && isAffordable);
		nullButton.SetActive(!IsMax() && !isAffordable);
		maxGroup.SetActive(IsMax());
		
		guiManager.MainMenu.newIcon_CartButton.SetActive(isAffordable);
	}
	
	public virtual void BuyProperty()
	{
		if(IsMax())
			return;
		
		int next = Database.Instance.propertyLevel + 1;
		if(!levelManager.CheckSoftCurrency(propertyPriceArr[next]))
			return;
		
		Database.Instance.propertyLevel = next;
		PlayerPrefs.SetInt("PropertyLevel", next);
		
		// The property's food is unlocked at order type 0.
		if(Database.Instance.recipeFinishedInfo[next] == -1)
		{
			Database.Instance.recipeFinishedInfo[next] = 0;
			PlayerPrefs.SetInt("RecipeFinishedInfo" + next, 0);
		}
		
		orderManager.UnlockOrder();
		
		UpdateLanguage();
		
		levelManager.UpdateSoftCurrency(-propertyPriceArr[next], true);
		AudioManager.Instance.Play("Cheers");
	}
	
	public virtual void UpdateLanguage()
	{
		int level = Database.Instance.propertyLevel;
		
		for(int i = 0; i < propertyModelArr.Length; i++)
			propertyModelArr[i].SetActive(i <= level);
		
		// With ten prices, level 0 shows 1/10 and the last cart shows 10/10.
		levelLabel.text = (level + 1) + "/" + propertyPriceArr.Length;
		
		if(IsMax())
			priceLabel.text = string.Empty;
		else
		{
			nextNameLabel.key = "FoodName_" + (level + 1);
			nextNameLabel.OnLocalize();
			priceLabel.text = "$" + propertyPriceArr[level + 1];
		}
	}
}
