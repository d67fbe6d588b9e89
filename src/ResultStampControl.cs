/*
 * Public hooks that pass through to LevelManager's rank display and recipe-unlock coroutine.
 */
using UnityEngine;

public class ResultStampControl : MonoBehaviour 
{
	public LevelManager levelManager;
		
	public void ShowResultRank()
	{
		levelManager.ShowResultRank();
	}
	
	public void CheckRecipeUnlockInfo()
	{
		StartCoroutine(levelManager.CheckRecipeUnlockInfo());
	}
}
