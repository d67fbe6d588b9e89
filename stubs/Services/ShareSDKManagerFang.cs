// Stand-in for the share service: it prints what is shared and answers success for the three kinds the
// game shares, failure otherwise.
using UnityEngine;

public class ShareSDKManagerFang : MonoBehaviour
{
	GameObject levelManager;

	public void GetCurLevelManager(GameObject target) { levelManager = target; }

	public void OpenShareMenu(string type)
	{
		print("share: " + type);
		bool known = type == "CharColor" || type == "Property" || type == "Result";
		levelManager.SendMessage("ShowShareNotification", known ? "Successed" : "Failed");
	}
}
