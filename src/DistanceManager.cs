using UnityEngine;

/// <summary>
/// Counts the metres of a run, picks each order's distance and places the finish line, raises the
/// difficulty at its steps and reports the delivery when the target is reached.
/// </summary>
[System.Serializable]
public class DistanceManager : MonoBehaviour
{
	private LevelManager levelManager;
	private GuiManager guiManager;
	private TimeManager timeManager;
	
	public FinishLine finishLine;
	
	// Shortest order distance per order type; each order adds up to four steps of 100 m.
	public int[] orderDisArr = {300, 300, 500, 300, 500};
	
	[HideInInspector]
	public int curDis;
	[HideInInspector]
	public int tarDis;
	[HideInInspector]
	public int tarTotalDis;
	
	private int finishDis;
	private int diffStep;
	private int nextDiffDis;
	
	public virtual void Awake()
	{
		levelManager = (LevelManager)GetComponent(typeof(LevelManager));
		guiManager = (GuiManager)GetComponent(typeof(GuiManager));
		timeManager = (TimeManager)GetComponent(typeof(TimeManager));
	}
	
	public virtual void GetOrderDistance(bool isNewRun, int orderType, int orderIndex, bool isSuperCaller, int callerIndex)
	{
		if(isNewRun)
		{
			curDis = 0;
			tarTotalDis = 0;
		}
		
		tarDis = orderDisArr[orderType] + Random.Range(0, 5) * 100;
		tarTotalDis += tarDis;
		finishDis = curDis + tarDis;
		
		finishLine.SetFinishLine(finishDis, orderType, orderIndex, isSuperCaller, callerIndex);
		
		guiManager.HUD.hud_DisTarLabel.text = tarDis + "m";
		
		if(!isNewRun)
		{
			guiManager.HUD.hud_NextOrderDis.text = tarDis + "m";
			guiManager.HUD.hud_NextOrderGroup.SetActive(false);
			guiManager.HUD.hud_NextOrderGroup.SetActive(true);
		}
	}
	
	/// <summary>
	/// Arcade and Marathon speed up at fixed steps of the order distance (stepRate of it); the other
	/// modes speed up steadily every 100 m.
	/// </summary>
	public virtual void SetDiffcultCheckInfo(bool isProgressive, float stepRate, string orderIndexText)
	{
		if(isProgressive)
			diffStep = 100;
		else
			diffStep = Mathf.Max(1, (int)(tarDis * stepRate));
		nextDiffDis = curDis + diffStep;
		
		guiManager.HUD.hud_OrderIndexLabel.text = orderIndexText;
	}
	
	public virtual void UpdateDistance()
	{
		curDis += 1;
		
		guiManager.HUD.hud_DisTarLabel.text = (finishDis - curDis) + "m";
		guiManager.HUD.hud_TotalDisLabel.text = curDis + "m";
		
		if(curDis >= nextDiffDis)
		{
			nextDiffDis += diffStep;
			
			timeManager.AddGameSpeed();
			levelManager.UpdateDynamicObjRate();
		}
		
		if(curDis >= finishDis)
			levelManager.DeliverArrived();
	}
}
