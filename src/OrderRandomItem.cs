/*
 * Builds one random daily order slot and copies it onto widgets whose names start with L_. The
 * order manager starts GetRandomOrder as a coroutine. It picks a food and an order type from the
 * player's progress, then sets the icons, the labels, the color from the HUD's order mode colors,
 * the New tag and the record. It may then make the order a super caller with a price multiplier,
 * and it spawns a caller prefab. The price labels are written after the frame ends through
 * UpdateLanguage. RefreshPrice and AcceptOrder reuse the stored food, type, price and multiplier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrderRandomItem:MonoBehaviour
{
	public LevelManager levelManager;
	public RecipeManager recipeManager;
	public GuiManager guiManager;
	public OrderManager orderManager;

	private bool isSuperCaller;
	private int callerIndex;
	private int curOrderType;
	public UILocalize typeLabelLocalize;
	public UISprite fg;
	private int curRecord;
	public GameObject recordGroup;
	public UILabel recordLabel;
	public Transform callerScale;
	private Transform curCallerTrans;
	private int curFoodIndex;
	public UISprite foodIcon;
	public UILocalize nameLabel;
	public UILabel refLabel_Price;
	private float curFoodPrice;
	public UILabel label_RegularPrice;
	public UILabel label_BonusPrice;
	private int priceMultiply;
	public GameObject bonus_Double;
	public GameObject bonus_Triple;
	public GameObject bonus_5Times;
	public GameObject trailEFX;
	public GameObject label_New;

	public UILocalize L_typeLabelLocalize;
	public UISprite L_fg;
	public GameObject L_recordGroup;
	public UILabel L_recordLabel;
	public Transform L_callerScale;
	private Transform L_curCallerTrans;
	public UISprite L_foodIcon;
	public UILocalize L_nameLabel;
	public UILabel L_label_RegularPrice;
	public UILabel L_label_BonusPrice;
	public GameObject L_bonus_Double;
	public GameObject L_bonus_Triple;
	public GameObject L_bonus_5Times;
	public GameObject L_trailEFX;
	public GameObject L_label_New;
	
	public virtual IEnumerator GetRandomOrder(bool isUnlockedNewMode, int unlockedNewFoodIndex, int unlockedNewOrderType)
	{
		// Integer Random.Range excludes its max, so the food is 0 to propertyLevel and the type is
		// 0 to that recipe's finished-info value. For example, level 3 allows foods 0 to 3.
		curFoodIndex=UnityEngine.Random.Range(0,Database.Instance.propertyLevel+1);
		curOrderType=UnityEngine.Random.Range(0,Database.Instance.recipeFinishedInfo[curFoodIndex]+1);
		foodIcon.spriteName="FoodIcon_" + curFoodIndex;
		foodIcon.MakePixelPerfect();
		L_foodIcon.spriteName="FoodIcon_" + curFoodIndex;
		L_foodIcon.MakePixelPerfect();
		nameLabel.key="FoodName_" + curFoodIndex;
		nameLabel.OnLocalize();
		L_nameLabel.key="FoodName_" + curFoodIndex;
		L_nameLabel.OnLocalize();
		typeLabelLocalize.key="OrderType_" + curOrderType;
		typeLabelLocalize.OnLocalize();
		L_typeLabelLocalize.key="OrderType_" + curOrderType;
		L_typeLabelLocalize.OnLocalize();
		fg.color=guiManager.HUD.orderModeColor[curOrderType];
		L_fg.color=fg.color;
		// The New tag shows only when unlock mode is on and both the food and the type match the
		// newly unlocked pair.
		if((isUnlockedNewMode==true)&&(curFoodIndex==unlockedNewFoodIndex)&&(curOrderType==unlockedNewOrderType))
		{
			label_New.SetActive(true);
			L_label_New.SetActive(true);
		}
		else
		{
			label_New.SetActive(false);
			L_label_New.SetActive(false);
		}
		// Types 2 and up show the stored record for that food and type, followed by "m".
		if(curOrderType>=2)
		{
			curRecord=Database.Instance.recipeRecord[curFoodIndex].record[curOrderType];
			recordLabel.text=curRecord + "m";
			L_recordLabel.text=recordLabel.text;
			recordGroup.SetActive(true);
			L_recordGroup.SetActive(true);
		}
		else
		{
			recordGroup.SetActive(false);
			L_recordGroup.SetActive(false);
		}
		// All bonus badges are cleared first, so a badge left by an earlier super caller does not
		// stay visible.
		bonus_Double.SetActive(false);
		bonus_Triple.SetActive(false);
		bonus_5Times.SetActive(false);
		L_bonus_Double.SetActive(false);
		L_bonus_Triple.SetActive(false);
		L_bonus_5Times.SetActive(false);
		curFoodPrice=recipeManager.foodPriceArr[curFoodIndex];
		// A super caller needs tutorOrderMenu to be 1 and then wins a 1-in-10 roll.
		if((Database.Instance.tutorOrderMenu==1)&&(UnityEngine.Random.Range(0,10)==0))
		{
			isSuperCaller=true;
			callerIndex=UnityEngine.Random.Range(0,6);
			trailEFX.SetActive(true);
			L_trailEFX.SetActive(true);
			// Callers 0 to 2 double the price, 3 and 4 triple it, and 5 multiplies it by five. For
			// example, a base price of 8 with caller 4 gives 24.
			switch (callerIndex)
				{
				case 0:
				case 1:
				case 2:
				{
					priceMultiply=2;
					bonus_Double.SetActive(true);
					L_bonus_Double.SetActive(true);
					break;
				}
				case 3:
				case 4:
				{
					priceMultiply=3;
					bonus_Triple.SetActive(true);
					L_bonus_Triple.SetActive(true);
					break;
				}
				case 5:
				{
					priceMultiply=5;
					bonus_5Times.SetActive(true);
					L_bonus_5Times.SetActive(true);
					break;
				}
				default:
				{
					print("something is wrong");
					break;
				}
			}
			curFoodPrice*=priceMultiply;
		}
		else
		{
			isSuperCaller=false;
			// Ordinary callers come from callerPrefabs with index 0 to 9, and a multiplier of 1
			// keeps the base price.
			callerIndex=UnityEngine.Random.Range(0,10);
			trailEFX.SetActive(false);
			L_trailEFX.SetActive(false);
			priceMultiply=1;
		}
		// Any previous caller instances are destroyed before the new ones are spawned.
		if(curCallerTrans!=null)
			Destroy(curCallerTrans.gameObject);
		if(L_curCallerTrans!=null)
			Destroy(L_curCallerTrans.gameObject);
		if(isSuperCaller==true)
		{
			curCallerTrans=(Instantiate(orderManager.s_CallerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
			L_curCallerTrans=(Instantiate(orderManager.s_CallerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
		}
		else
		{
			curCallerTrans=(Instantiate(orderManager.callerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
			L_curCallerTrans=(Instantiate(orderManager.callerPrefabs[callerIndex], Vector3.zero, Quaternion.identity) as GameObject).transform;
		}
		// Each instance is placed under its scale transform and reset to zero local position and
		// unit scale.
		curCallerTrans.parent=callerScale;
		curCallerTrans.localPosition=Vector3.zero;
		curCallerTrans.localScale=Vector3.one;
		L_curCallerTrans.parent=L_callerScale;
		L_curCallerTrans.localPosition=Vector3.zero;
		L_curCallerTrans.localScale=Vector3.one;
		// Waits until the frame ends, then writes the price labels.
		yield return new WaitForEndOfFrame();
		UpdateLanguage();
	}

	public virtual void RefreshPrice(int id)
	{
		// Rebuilds the price as the current food price times the stored multiplier, but only for
		// the matching recipe.
		if(curFoodIndex==id)
		{
			curFoodPrice=recipeManager.foodPriceArr[curFoodIndex];
			curFoodPrice*=priceMultiply;
			// A multiplier of 1 fills the regular label and empties the bonus one; any other
			// multiplier does the reverse.
			if(priceMultiply==1)
			{
				label_RegularPrice.text="$" + curFoodPrice + refLabel_Price.text;
				L_label_RegularPrice.text=label_RegularPrice.text;
				label_BonusPrice.text=string.Empty;
				L_label_BonusPrice.text=string.Empty;
			}
			else
			{
				label_RegularPrice.text=string.Empty;
				L_label_RegularPrice.text=string.Empty;
				label_BonusPrice.text="$" + curFoodPrice + refLabel_Price.text;
				L_label_BonusPrice.text=label_BonusPrice.text;
			}
		}
	}

	public virtual void AcceptOrder()
	{
		// Passes false where OrderQuestItem passes true, and passes the super-caller flag where
		// the quest always passes true.
		levelManager.GetOrderDetail(curOrderType, curFoodIndex, curFoodPrice, false, isSuperCaller, callerIndex);
	}

	public virtual void UpdateLanguage()
	{
		// Uses the same label choice as RefreshPrice, but keeps the stored price without
		// recomputing it.
		if(priceMultiply==1)
		{
			label_RegularPrice.text="$" + curFoodPrice + refLabel_Price.text;
			L_label_RegularPrice.text=label_RegularPrice.text;
			label_BonusPrice.text=string.Empty;
			L_label_BonusPrice.text=string.Empty;
		}
		else
		{
			label_RegularPrice.text=string.Empty;
			L_label_RegularPrice.text=string.Empty;
			label_BonusPrice.text="$" + curFoodPrice + refLabel_Price.text;
			L_label_BonusPrice.text=label_BonusPrice.text;
		}
	}

	public virtual void DeleteCallerIcon()
	{
		if(curCallerTrans!=null)
			Destroy(curCallerTrans.gameObject);
		if(L_curCallerTrans!=null)
			Destroy(L_curCallerTrans.gameObject);
	}
}
