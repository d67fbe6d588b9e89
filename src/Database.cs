/*
 * Keeps the saved progress and settings in fields that mirror PlayerPrefs keys. Awake publishes
 * the component as Instance and then calls LoadData, which fills every field from its key or from
 * a built-in default when the key is missing. ResetData erases the stored keys and reloads, so
 * every field falls back to its default. The Save and Update methods change one field and write it
 * back to its key straight away, so memory and storage stay in step. The defaults for
 * curPlayerColor come from dftPlayerColor as it stands when LoadData runs.
 */
using UnityEngine;

/// <summary>
/// Holds the saved progress and settings, loaded from PlayerPrefs when the game starts.
/// </summary>
[System.Serializable]
public class Database : MonoBehaviour
{
	[System.NonSerialized]
	public static Database Instance;
	
	public float softCurrency;
	public int hardCurrency;
	
	public int playerIndex;
	/// <summary>
	/// LoadData walks playerInfoArr and uses the same index into curPlayerColor and dftPlayerColor,
	/// so both colour arrays must be at least this long.
	/// </summary>
	public int[] playerInfoArr = new int[9];
	public Vector3[] curPlayerColor = new Vector3[9];
	public Vector3[] dftPlayerColor = new Vector3[9];
	
	/// <summary>
	/// PUsTimer_Arr and dftPUsTimer_Arr are indexed by the same loop over PUsLevel_Arr, so all
	/// three must be the same length.
	/// </summary>
	public int[] PUsLevel_Arr = new int[6];
	public float[] PUsTimer_Arr = new float[6];
	// Seconds of each power-up at level 1; each level above adds 0.5.
	public float[] dftPUsTimer_Arr = {10, 8, 8, 8, 8, 8};
	
	/// <summary>
	/// LoadData loops over recipeFinishedInfo.Length and fills recipeRecord at the same index, so
	/// both arrays must keep the same length.
	/// </summary>
	public EndlessRecord[] recipeRecord = new EndlessRecord[10];
	public int[] recipeFinishedInfo = new int[10];
	public int propertyLevel;
	
	public int dynamicRoadTrapInfo;
	public int rankIngredientsRequest;
	public float timeCostPerUnit;
	public int dynamicObjRate;
	
	public int neverRateGame;
	public int vrSetting;
	public float vrAmount;
	public int BGMVolume;
	public int globalAudioVolume;
	
	public int tutorWelcome;
	public int tutorOrderMenu;
	public int tutorBoosterMenu;
	public int tutorControl;
	public int tutorIGHUD;
	public int tutorRush;
	public int tutorMarathon;
	public int tutorEndless;
	public int tutorYOLO;
	public int tutorCrazy;
	public int tutorPUs1;
	public int tutorPUs2;
	public int tutorPUs3;
	public int tutorPUs4;
	public int tutorPUs5;
	public int tutorPUs6;
	
	public virtual void Awake()
	{
		// Instance is set before LoadData, so it points at this component even while its fields
		// are still being read.
		Instance = this;
		
		LoadData();
	}
	
	public virtual void LoadData()
	{
		softCurrency = PlayerPrefs.GetFloat("SoftCurrency", 0);
		hardCurrency = PlayerPrefs.GetInt("HardCurrency", 0);
		
		// A new player owns character 1 at level 1.
		playerIndex = PlayerPrefs.GetInt("PlayerIndex", 1);
		for(int i = 0; i < playerInfoArr.Length; i++)
		{
			playerInfoArr[i] = PlayerPrefs.GetInt("PlayerInfoArr" + i, i == 1 ? 1 : 0);
			
			// Each colour channel has its own key, such as CurPlayerColor_2_X.
			curPlayerColor[i].x = PlayerPrefs.GetFloat("CurPlayerColor_" + i + "_X", dftPlayerColor[i].x);
			curPlayerColor[i].y = PlayerPrefs.GetFloat("CurPlayerColor_" + i + "_Y", dftPlayerColor[i].y);
			curPlayerColor[i].z = PlayerPrefs.GetFloat("CurPlayerColor_" + i + "_Z", dftPlayerColor[i].z);
		}
		
		for(int i = 0; i < PUsLevel_Arr.Length; i++)
		{
			PUsLevel_Arr[i] = PlayerPrefs.GetInt("PUsLevel_Index" + i, 1);
			// The timer follows the stored level, not a stored time. For example, power-up 0 at
			// level 3 gets 10 + 2 * 0.5 = 11 seconds.
			PUsTimer_Arr[i] = dftPUsTimer_Arr[i] + (PUsLevel_Arr[i] - 1) * 0.5f;
		}
		
		// Food 0 starts unlocked at order type 0; the others are locked (-1) until their property is bought.
		for(int food = 0; food < recipeFinishedInfo.Length; food++)
		{
			recipeFinishedInfo[food] = PlayerPrefs.GetInt("RecipeFinishedInfo" + food, food == 0 ? 0 : -1);
			
			// A fresh record is built on every load, with one slot for each of the 5 order types,
			// read from keys such as RecipeRecord4_2.
			recipeRecord[food] = new EndlessRecord();
			recipeRecord[food].record = new int[5];
			for(int type = 0; type < 5; type++)
				recipeRecord[food].record[type] = PlayerPrefs.GetInt("RecipeRecord" + food + "_" + type, 0);
		}
		propertyLevel = PlayerPrefs.GetInt("PropertyLevel", 0);
		
		dynamicRoadTrapInfo = PlayerPrefs.GetInt("DynamicRoadTrapInfo", -1);
		rankIngredientsRequest = PlayerPrefs.GetInt("RankIngredientsRequest", 20);
		timeCostPerUnit = PlayerPrefs.GetFloat("TimeCostPerUnit", 0.15f);
		dynamicObjRate = PlayerPrefs.GetInt("DynamicObjRate", 5);
		
		neverRateGame = PlayerPrefs.GetInt("NeverRateGame", 0);
		vrSetting = PlayerPrefs.GetInt("VRSetting", 0);
		vrAmount = PlayerPrefs.GetFloat("VRAmount", 0.5f);
		BGMVolume = PlayerPrefs.GetInt("BGMVolume", 1);
		globalAudioVolume = PlayerPrefs.GetInt("GlobalAudioVolume", 1);
		
		tutorWelcome = PlayerPrefs.GetInt("TutorWelcome", 0);
		tutorOrderMenu = PlayerPrefs.GetInt("TutorOrderMenu", 0);
		tutorBoosterMenu = PlayerPrefs.GetInt("TutorBoosterMenu", 0);
		tutorControl = PlayerPrefs.GetInt("TutorControl", 0);
		tutorIGHUD = PlayerPrefs.GetInt("TutorIGHUD", 0);
		tutorRush = PlayerPrefs.GetInt("TutorRush", 0);
		tutorMarathon = PlayerPrefs.GetInt("TutorMarathon", 0);
		tutorEndless = PlayerPrefs.GetInt("TutorEndless", 0);
		tutorYOLO = PlayerPrefs.GetInt("TutorYOLO", 0);
		tutorCrazy = PlayerPrefs.GetInt("TutorCrazy", 0);
		tutorPUs1 = PlayerPrefs.GetInt("TutorPUs1", 0);
		tutorPUs2 = PlayerPrefs.GetInt("TutorPUs2", 0);
		tutorPUs3 = PlayerPrefs.GetInt("TutorPUs3", 0);
		tutorPUs4 = PlayerPrefs.GetInt("TutorPUs4", 0);
		tutorPUs5 = PlayerPrefs.GetInt("TutorPUs5", 0);
		tutorPUs6 = PlayerPrefs.GetInt("TutorPUs6", 0);
	}
	
	public virtual void ResetData()
	{
		// DeleteAll also clears keys kept outside this class, such as ShadowSetting, which
		// DayManager reads.
		PlayerPrefs.DeleteAll();
		
		LoadData();
	}
	
	/// <summary>
	/// Rounds away float error to two decimals, e.g. 0.30000001 gives 0.3.
	/// </summary>
	public virtual float CorrectFloat(float num)
	{
		// Math.Round works on the float widened to double and rounds midpoints to even.
		return (float)System.Math.Round(num, 2);
	}
	
	public virtual void SaveSoftCurrency(float num)
	{
		// Rounding after each sum stops error from building up. For example, 1.2 + 0.1 is stored
		// as 1.3.
		softCurrency = CorrectFloat(softCurrency + num);
		PlayerPrefs.SetFloat("SoftCurrency", softCurrency);
	}
	
	public virtual void SaveHardCurrency(int num)
	{
		// A negative num takes currency away.
		hardCurrency += num;
		PlayerPrefs.SetInt("HardCurrency", hardCurrency);
	}
	
	public virtual void UpdateRankIngredientsRequest()
	{
		rankIngredientsRequest += 1;
		PlayerPrefs.SetInt("RankIngredientsRequest", rankIngredientsRequest);
	}
	
	public virtual void UpdateTimeCostPerUnit()
	{
		// Each call lowers the cost by 0.01, for example 0.15 to 0.14, and rounding keeps repeated
		// steps exact.
		timeCostPerUnit = CorrectFloat(timeCostPerUnit - 0.01f);
		PlayerPrefs.SetFloat("TimeCostPerUnit", timeCostPerUnit);
	}
	
	public virtual void UpdateDynamicObjRate()
	{
		dynamicObjRate -= 1;
		PlayerPrefs.SetInt("DynamicObjRate", dynamicObjRate);
	}
}
