/*
 * Places and labels a finish line for a run target. SetFinishLine moves it to z = tarDis, picks
 * its icon texture and turns on one label set chosen by the order type. Update then eases the
 * line's height toward the player each frame. Update runs only while the line is visible, so
 * GetPlayerTrans must store the player transform before then.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour 
{
	Transform playerTrans;
	
	Transform thisTrans;
	
	public Texture[] iconArr;
	public Texture[] iconSpecialArr;
	
	public Material iconMaterial;
	
	public GameObject[] marathonLabelArr;
	public GameObject[] xxLabelArr;
	public GameObject[] xLabelArr;
	
	void Awake()
	{
		thisTrans = transform;
		
		// Starts disabled; the visibility callbacks turn Update on and off.
		enabled = false;
	}
	
	
	public void GetPlayerTrans()
	{
		playerTrans = PlayerCtrl.Instance.transform;
	}
	
	public void SetFinishLine(int tarDis, int t_CurOrderType, int t_CurOrderIndex, bool isSuperCaller, int callerIndex)
	{
		Vector3 linePos = thisTrans.position;
		linePos.z = tarDis;
		thisTrans.position = linePos;
		
		// A callerIndex of -1 picks at random. Int Random.Range excludes its top, so special icons
		// come from indices 0 to 5 and normal icons from 0 to 9.
		if (callerIndex == -1)
		{
			if (isSuperCaller)
				iconMaterial.mainTexture = iconSpecialArr[Random.Range(0,6)];
			else
				iconMaterial.mainTexture = iconArr[Random.Range(0,10)];
		}
		else	
		{
			if (isSuperCaller)
				iconMaterial.mainTexture = iconSpecialArr[callerIndex];
			else
				iconMaterial.mainTexture = iconArr[callerIndex];
		}
		
		
		//close
		foreach(GameObject tarObj in marathonLabelArr)	tarObj.SetActive(false);
		foreach(GameObject tarObj in xxLabelArr)	tarObj.SetActive(false);
		foreach(GameObject tarObj in xLabelArr)	tarObj.SetActive(false);
		
		//open
		if (t_CurOrderType == 0)		
		{
			marathonLabelArr[2].SetActive(true);
		}
		else if (t_CurOrderType == 1)
		{
			// Type 1 uses a one-based index, so an index of 1 shows marathon label 0.
			marathonLabelArr[t_CurOrderIndex - 1].SetActive(true);
		}
		else //interval
		{
			// Values above 99 are clamped so the tens digit stays a single index. For example, 150
			// becomes 99 and turns on xx label 9 and x label 9.
			if (t_CurOrderIndex > 99)
				t_CurOrderIndex = 99;
				
			//split number into two digits (x_x)	ex. 23 -> 2_3
			int curInt_1 = t_CurOrderIndex / 10;
			int curInt_2 = t_CurOrderIndex - curInt_1 * 10;
			
			xxLabelArr[curInt_1].SetActive(true);
			xLabelArr[curInt_2].SetActive(true);
		}
	}
	
	void Update()
	{
		// Covers 5% of the remaining height gap each frame, so the line trails the player's y
		// smoothly.
		float newY = Mathf.Lerp(thisTrans.position.y, playerTrans.position.y, 0.05f);
		
		Vector3 linePos = thisTrans.position;
		linePos.y = newY;
		thisTrans.position = linePos;
	}
	
	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}
}
