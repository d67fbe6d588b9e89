/*
 * Initialize must run first. It caches the GuiManager from this GameObject, starts each menu
 * item's Initialize coroutine, then shows the booster button's new icon if any item's UpdateStatus
 * returns true.
 */
using System;
using UnityEngine;

[Serializable]
public class PUsManager:MonoBehaviour
{
	private GuiManager guiManager;
	public PUsMenuItem[] pusMenuItemArr;
	private bool isCanUpgrade;

	public virtual void Initialize()
	{
		guiManager=((GuiManager)gameObject.GetComponent(typeof(GuiManager)));
		foreach(PUsMenuItem x in pusMenuItemArr)
			StartCoroutine(x.Initialize());
		CheckNotification();
	}

	public virtual void CheckNotification()
	{
		isCanUpgrade=false;
		foreach(PUsMenuItem x in pusMenuItemArr)
			if(x.UpdateStatus())
				isCanUpgrade=true;
		guiManager.MainMenu.newIcon_BoosterButton.SetActive(isCanUpgrade);
	}
}
