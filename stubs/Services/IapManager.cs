// Stand-in for the store: every purchase answers unpaid and the level manager shows its warning. Only a
// test's own call to SetPaidForTest makes the store pay.
using UnityEngine;

public class IapManager : MonoBehaviour
{
	GameObject levelManager;
	bool paid;

	public void SetPaidForTest(bool isPaid) { paid = isPaid; }

	public void GetCurLevelManager(GameObject target) { levelManager = target; }

	public void PurchaseIAP(string itemID)
	{
		if (paid)
		{
			levelManager.SendMessage("PurchaseIAPCallBack", itemID);
			return;
		}
		print("store: " + itemID + " not paid");
		levelManager.SendMessage("ShowWarning_IAP");
	}

	public void SendIAPAnalyticsData(string itemID) { print("store analytics: " + itemID); }
}
