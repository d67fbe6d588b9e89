using UnityEngine;

/// <summary>
/// Holds each food's ingredient request and price; the recipe menu items upgrade the prices.
/// </summary>
[System.Serializable]
public class RecipeManager : MonoBehaviour
{
	private GuiManager guiManager;
	
	// Ingredients that make one food, for each of the ten foods.
	public float[] ingredientRequestArr = {5, 6, 7, 8, 9, 10, 11, 12, 13, 14};
	[HideInInspector]
	public float[] foodPriceArr = new float[10];
	public RecipeMenuItem[] recipeMenuItem;
	
	public virtual void Initialize()
	{
		guiManager = (GuiManager)GetComponent(typeof(GuiManager));
		
		foreach(RecipeMenuItem item in recipeMenuItem)
			item.Initialize();
		
		CheckNotification();
	}
	
	public virtual void CheckNotification()
	{
		bool isCanUpgrade = false;
		
		foreach(RecipeMenuItem item in recipeMenuItem)
			if(item.UpdateStatus())
				isCanUpgrade = true;
		
		guiManager.MainMenu.newIcon_RecipeButton.SetActive(isCanUpgrade);
	}
}
