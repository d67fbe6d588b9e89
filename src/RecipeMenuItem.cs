using UnityEngine;

/// <summary>
/// One food's row in the recipe menu: an upgrade paid in soft currency raises the food's price, and
/// the order cards showing that food are repriced.
/// </summary>
[System.Serializable]
public class RecipeMenuItem : MonoBehaviour
{
	public int foodIndex;
	public LevelManager levelManager;
	public RecipeManager recipeManager;
	public OrderManager orderManager;
	
	public float basePrice = 10;
	public float priceStep = 2;
	public float baseUpgradePrice = 200;
	private int curLevel;
	private int maxLevel = 10;
	private float upgradePrice;
	
	public UILabel curPriceLabel;
	public UILabel nextPriceLabel;
	public UILabel upgradePriceLabel;
	public GameObject lockedGroup;
	public GameObject upgradeButton;
	public GameObject nullButton;
	public GameObject maxButton;
	
	public virtual void Initialize()
	{
		curLevel = PlayerPrefs.GetInt("RecipeLevel" + foodIndex, 1);
		
		UpdateLanguage();
	}
	
	public virtual void UpgradeRecipe()
	{
		if(curLevel >= maxLevel || !IsUnlocked() || !levelManager.CheckSoftCurrency(upgradePrice))
			return;
		
		float tmpUpgradePrice = upgradePrice;
		
		curLevel++;
		PlayerPrefs.SetInt("RecipeLevel" + foodIndex, curLevel);
		
		UpdateLanguage();
		
		orderManager.RefreshAllOrdersPrice(foodIndex);
		
		levelManager.UpdateSoftCurrency(-tmpUpgradePrice, true);
	}
	
	public virtual bool IsUnlocked()
	{
		return Database.Instance.recipeFinishedInfo[foodIndex] != -1;
	}
	
	/// <summary>
	/// True only when the food is unlocked, below max level and the upgrade is affordable.
	/// </summary>
	public virtual bool UpdateStatus()
	{
		lockedGroup.SetActive(!IsUnlocked());
		
		if(curLevel >= maxLevel || !IsUnlocked())
		{
			upgradeButton.SetActive(false);
			nullButton.SetActive(false);
			return false;
		}
		
		bool isAffordable = levelManager.CheckSoftCurrency(upgradePrice);
		upgradeButton.SetActive(isAffordable);
		nullButton.SetActive(!isAffordable);
		return isAffordable;
	}
	
	public virtual void UpdateLanguage()
	{
		// Price grows by priceStep per level above 1, and the upgrade by its base per level.
		recipeManager.foodPriceArr[foodIndex] = Database.Instance.CorrectFloat(basePrice + (curLevel - 1) * priceStep);
		upgradePrice = baseUpgradePrice * curLevel;
		
		curPriceLabel.text = "$" + recipeManager.foodPriceArr[foodIndex];
		nextPriceLabel.text = "$" + Database.Instance.CorrectFloat(basePrice + curLevel * priceStep);
		upgradePriceLabel.text = upgradePrice.ToString();
		
		maxButton.SetActive(curLevel >= maxLevel);
		if(curLevel >= maxLevel)
			nextPriceLabel.text = upgradePriceLabel.text = string.Empty;
	}
}
