/*
 * Unlocks a hidden cheat menu after a fixed button sequence and lets that menu add or remove soft
 * and hard currency through LevelManager. The sequence is Button1 three times, Button2 twice,
 * Button3 once, then OpenCheatMenu, and any wrong press resets the progress.
 */
using UnityEngine;

[System.Serializable]
public class CheatManager : MonoBehaviour
{
	public LevelManager levelManager;

	private int cheatIndex;
	
	public GameObject cheatMenu;
	
	public UILabel coinLabel;
	
	private  int num_Int;
	private  float num_Float;
	
	
	public virtual void CheatButton1( )
	{
		// After a wrong press the index is -1, and Button1 restarts the count from 1.
		if (cheatIndex == -1)
			cheatIndex = 1;
		else if (cheatIndex >= 0 && cheatIndex < 3)
			cheatIndex ++;
		else
			cheatIndex = -1;
	}
	
	public virtual void CheatButton2( )
	{
		if (cheatIndex >= 3 && cheatIndex < 5)
			cheatIndex ++;
		else
			cheatIndex = -1;
	}
	
	public virtual void CheatButton3( )
	{
		if (cheatIndex == 5)
			cheatIndex ++;
		else
			cheatIndex = -1;
	}
	
	public virtual void OpenCheatMenu( )
	{
		// Opening resets the index to 0, so the sequence must be entered again.
		if (cheatIndex == 6){
			cheatIndex = 0;
			cheatMenu.SetActive(true);
		}else
			cheatIndex = -1;
	}
	
	
	public virtual void AddSoftCurrency( string number)
	{
		num_Float = float.Parse(number);
		levelManager.UpdateSoftCurrency(num_Float,true);
	}
	
	public virtual void SubSoftCurrency( string number)
	{
		num_Float = float.Parse(number);
		// Removal is capped at the current balance, so the amount removed never exceeds what the
		// player holds.
		if (Database.Instance.softCurrency < num_Float)
			num_Float = Database.Instance.softCurrency;
		
		levelManager.UpdateSoftCurrency(-num_Float,true);
	}
	
	public virtual void AddHardCurrency( string number)
	{
		num_Int = int.Parse(number);
		levelManager.UpdateHardCurrency(num_Int,true);
	}
	
	public virtual void SubHardCurrency( string number)
	{
		num_Int = int.Parse(number);
		if (Database.Instance.hardCurrency < num_Int)
			num_Int = Database.Instance.hardCurrency;
		
		levelManager.UpdateHardCurrency(-num_Int,true);
	}
	
	
	public virtual void Main( ){}
}
