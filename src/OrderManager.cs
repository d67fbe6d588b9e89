/*
 * Coordinates the order menu, which has one quest order and an array of random daily orders, and
 * forwards refresh, price, language, unlock and cleanup calls to each of them. The new-unlock
 * state stored by GetNewUnlockedInfo is passed into every daily refresh until
 * SetOffIsUnlockedNewMode clears it, so it has to be set before RefreshDailyOrders runs. A paid
 * refresh costs 2 hard currency, which is checked and spent through the LevelManager.
 */
using System;
using UnityEngine;

[Serializable]
public class OrderManager:MonoBehaviour
{
	public LevelManager levelManager;
	public OrderQuestItem questItem;
	public OrderRandomItem[] randomItemArr;
	public GameObject refreshButton;
	public GameObject refreshButtonNull;
	public GameObject[] callerPrefabs;
	public GameObject[] s_CallerPrefabs;

	private bool isUnlockedNewMode;
	private int unlockedNewFoodIndex;
	private int unlockedNewOrderType;

	public virtual void GetNewUnlockedInfo(bool t_IsNew, int t_FoodIndex, int t_OrderType)
	{
		isUnlockedNewMode=t_IsNew;
		unlockedNewFoodIndex=t_FoodIndex;
		unlockedNewOrderType=t_OrderType;
	}

	public virtual void SetOffIsUnlockedNewMode()
	{
		isUnlockedNewMode=false;
	}

	public virtual void RefreshAllOrders()
	{
		RefreshQuestOrder();
		RefreshDailyOrders();
	}

	public virtual void RefreshQuestOrder()
	{
		questItem.GetQuestOrder();
	}

	public virtual void RefreshDailyOrders()
	{
		// GetRandomOrder is a coroutine, so each item's price labels are written only after the
		// frame ends, not when this call returns.
		foreach(OrderRandomItem x in randomItemArr)
			StartCoroutine(x.GetRandomOrder(isUnlockedNewMode, unlockedNewFoodIndex, unlockedNewOrderType));
	}

	public virtual void CheckOrderMenuRefreshButtonStatus()
	{
		if(levelManager.CheckHardCurrency(2))
		{
			refreshButton.SetActive(true);
			refreshButtonNull.SetActive(false);
		}
		else
		{
			refreshButton.SetActive(false);
			refreshButtonNull.SetActive(true);
		}
	}
	
	public virtual void BuyOrdersMenuRefresh()
	{
		if(!levelManager.CheckHardCurrency(2))
			return;
		RefreshDailyOrders();
		levelManager.UpdateHardCurrency(-2, true);
	}

	public virtual void UnlockOrder()
	{
		questItem.UnlockOrder();
	}

	public virtual void RefreshAllOrdersPrice(object curRecipeID)
	{
		// curRecipeID must hold a boxed int, because the cast throws for any other type, null
		// included.
		questItem.RefreshPrice((int)curRecipeID);
		foreach(OrderRandomItem x in randomItemArr)
			x.RefreshPrice((int)curRecipeID);
	}

	public virtual void UpdateLanguage()
	{
		questItem.UpdateLanguage();
		foreach(OrderRandomItem x in randomItemArr)
			x.UpdateLanguage();
	}

	public virtual void DeleteAllCallerIcons()
	{
		questItem.DeleteCallerIcon();
		foreach(OrderRandomItem x in randomItemArr)
			x.DeleteCallerIcon();
	}
}
