/*
 * Drives the single quest order slot, which targets the first recipe whose finished-info value is
 * below 4, and copies every change onto a second set of widgets whose names start with L_.
 * GetQuestOrder chooses the max, locked or unlocked state and sets the icons, localization keys, a
 * random caller instance and the price. CheckQuestOrderStatus routes a click to whichever group is
 * visible. AcceptOrder sends the stored type, food, price and caller to the LevelManager.
 */
using System;
using UnityEngine;

[Serializable]
public class OrderQuestItem:MonoBehaviour
{
	public LevelManager levelManager;
	public RecipeManager recipeManager;
	public GuiManager guiManager;
	public OrderManager orderManager;

	private int curOrderType;
	public GameObject maxGroup;
	public GameObject lockedGroup;
	public UISprite lockedFoodIcon;
	public GameObject unlockedGroup;
	public UILocalize typeLabelLocalize;
	public UILocalize unlockInfoLabelLocalize;
	private int curFoodIndex;
	public UISprite foodIcon;
	private int callerIndex;
	public Transform callerScale;
	private Transform curCallerTrans;
	public UILocalize nameLabel;
	public UILabel refLabel_Price;
	private float curFoodPrice;
	public UILabel label_Price;
	
	public GameObject L_maxGroup;
	public GameObject L_lockedGroup;
	public UISprite L_lockedFoodIcon;
	public GameObject L_unlockedGroup;
	public UILocalize L_typeLabelLocalize;
	public UILocalize L_unlockInfoLabelLocalize;
	public UISprite L_foodIcon;
	public Transform L_callerScale;
	private Transform L_curCallerTrans;
	public UILocalize L_nameLabel;
	public UILabel L_label_Price;

	public virtual void GetQuestOrder()
	{
		// Max state needs property level 9 or more and a value of 4 or more for recipe 9, and it
		// hides every group except the max group.
		if((Database.Instance.propertyLevel>=9)&&(Database.Instance.recipeFinishedInfo[9]>=4))
		{
			maxGroup.SetActive(true);
			L_maxGroup.SetActive(true);
			unlockedGroup.SetActive(false);
			L_unlockedGroup.SetActive(false);
			lockedGroup.SetActive(false);
			L_lockedGroup.SetActive(false);
		}
		else
		{
			// Integer Random.Range excludes the upper bound, so the caller index is 0 to 5 and
			// indexes s_CallerPrefabs.
			callerIndex=UnityEngine.Random.Range(0,6);
			// This loop stops at the first recipe whose value is below 4. For example, values 4,
			// 4, 2 stop it at food index 2 with type 2.
			for(curFoodIndex=0; curFoodIndex<=9; curFoodIndex++)
			{
				curOrderType=Database.Instance.recipeFinishedInfo[curFoodIndex];
				if(curOrderType<4)
					break;
			}
			// A value of -1 shows the locked group with the food's icon, and falls back to type 0
			// for the labels.
			if(curOrderType==-1)
			{
				curOrderType=0;
				lockedFoodIcon.spriteName="FoodIcon_" + curFoodIndex;
				lockedFoodIcon.MakePixelPerfect();
				L_lockedFoodIcon.spriteName="FoodIcon_" + curFoodIndex;
				L_lockedFoodIcon.MakePixelPerfect();
				lockedGroup.SetActive(true);
				L_lockedGroup.SetActive(true);
				unlockedGroup.SetActive(false);
				L_unlockedGroup.SetActive(false);
			}
			else
			{
				lockedGroup.SetActive(false);
				L_lockedGroup.SetActive(false);
				unlockedGroup.SetActive(true);
				L_unlockedGroup.SetActive(true);
			}
			typeLabelLocalize.key="OrderType_" + curOrderType;
			L_typeLabelLocalize.key="OrderType_" + curOrderType;
			unlockInfoLabelLocalize.key="RankUnlockDes_" + curOrderType;
			L_unlockInfoLabelLocalize.key="RankUnlockDes_" + curOrderType;
			foodIcon.spriteName="FoodIcon_" + curFoodIndex;
			foodIcon.MakePixelPerfect();
			L_foodIcon.spriteName="FoodIcon_" + curFoodIndex;
			L_foodIcon.MakePixelPerfect();
			// Any earlier caller instances are destroyed first, so each refresh leaves one caller
			// under each widget set.
			if(curCallerTrans!=null)
				Destroy(curCallerTrans.gameObject);
			if(L_curCallerTrans!=null)
				Destroy(L_curCallerTrans.gameObject);
			curCallerTrans=(Instantiate(orderManager.s_CallerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
			curCallerTrans.parent=callerScale;
			curCallerTrans.localPosition=Vector3.zero;
			curCallerTrans.localScale=Vector3.one;
			L_curCallerTrans=(Instantiate(orderManager.s_CallerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
			L_curCallerTrans.parent=L_callerScale;
			L_curCallerTrans.localPosition=Vector3.zero;
			L_curCallerTrans.localScale=Vector3.one;
			nameLabel.key="FoodName_" + curFoodIndex;
			L_nameLabel.key="FoodName_" + curFoodIndex;
			curFoodPrice=recipeManager.foodPriceArr[curFoodIndex];
			// The price text is "$", then the price, then refLabel_Price's text. For example,
			// price 12 with a suffix "/ea" gives "$12/ea".
			label_Price.text="$" + curFoodPrice + refLabel_Price.text;
			L_label_Price.text=label_Price.text;
		}
	}

	public virtual void UnlockOrder()
	{
		lockedGroup.SetActive(false);
		L_lockedGroup.SetActive(false);
		unlockedGroup.SetActive(true);
		L_unlockedGroup.SetActive(true);
	}

	public virtual void RefreshPrice(int id)
	{
		// This only updates when the changed recipe is the one this slot shows.
		if(curFoodIndex==id)
		{
			curFoodPrice=recipeManager.foodPriceArr[curFoodIndex];
			label_Price.text="$" + curFoodPrice + refLabel_Price.text;
			L_label_Price.text=label_Price.text;
		}
	}

	public virtual void CheckQuestOrderStatus()
	{
		// Only the first visible group is handled. The max groups do nothing. An unlocked group
		// forwards OnClick and also accepts the order. A locked group only forwards OnClick.
		if((maxGroup.activeInHierarchy==true)||(L_maxGroup.activeInHierarchy==true))
			return;
		else if(unlockedGroup.activeInHierarchy==true)
		{
			unlockedGroup.SendMessage("OnClick");
			AcceptOrder();
		}
		else if(L_unlockedGroup.activeInHierarchy==true)
		{
			L_unlockedGroup.SendMessage("OnClick");
			AcceptOrder();
		}
		else if(lockedGroup.activeInHierarchy==true)
			lockedGroup.SendMessage("OnClick");
		else if(L_lockedGroup.activeInHierarchy==true)
			L_lockedGroup.SendMessage("OnClick");
	}

	public virtual void AcceptOrder()
	{
		levelManager.GetOrderDetail(curOrderType, curFoodIndex, curFoodPrice, true, true, callerIndex);
	}

	public virtual void UpdateLanguage()
	{
		label_Price.text="$" + curFoodPrice + refLabel_Price.text;
		L_label_Price.text=label_Price.text;
	}

	public virtual void DeleteCallerIcon()
	{
		if(curCallerTrans!=null)
			Destroy(curCallerTrans.gameObject);
		if(L_curCallerTrans!=null)
			Destroy(L_curCallerTrans.gameObject);
	}
}
