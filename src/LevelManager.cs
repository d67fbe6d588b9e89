/*
 * Coordinates a play session of a delivery game. Awake gathers the sibling manager components and
 * the scene-wide managers, and Start shows the main menu. A chosen order then becomes a configured
 * run, and the class reacts to deliveries, pausing and the end of the run before stepping through
 * an animated result screen and a chain of follow-up menus. Mode-dependent behaviour keys off
 * curOrderType (0 Arcade, 1 Marathon, 2 Endless, 3 YOLO, 4 Crazy), and the phase of play is held
 * in levelStatus. Money, records and tutorial flags go to Database.Instance and PlayerPrefs, and
 * screens open by sending "OnClick" to UI trigger objects.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Central MonoBehaviour that the other managers, UI triggers and the IAP and share objects call
/// back into; most of its state is per-run and is reset in GoToMainMenu, GetOrderDetail or
/// StartGame.
/// </summary>
[System.Serializable]
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// UI camera whose submit and cancel keys are remapped to joystick buttons by GamepadInit.
	/// </summary>
	public UICamera uicamera;
	
	// External Managers>>>>>>>>>>>>>>>>>>>>>>>>>>>
	private GameObject iapManager;
	/// <summary>
	/// Resolved in Awake from the ManagersGroup object and given this manager plus guiManager
	/// through Init.
	/// </summary>
	private ADsManager adsManager;
	private GameObject shareSDKManagerFang;
	// External Managers<<<<<<<<<<<<<<<<<<<<<<<<<<<
	
	// External Manager done with Awake()>>>>>>>>>>>>>>>>>>>>>>>>>
	private GuiManager guiManager;
	// External Manager done with Awake()<<<<<<<<<<<<<<<<<<<<<<<<<
	
	// Level Controller Managers>>>>>>>>>>>>>>>>>>>>>>>>>>>
	private DayManager dayManager;
	/// <summary>
	/// Every manager below is read from components on this same GameObject in Awake, except
	/// cameraControl and flatManager, which are looked up by tag.
	/// </summary>
	private ChallengeManager challengeManager;
	private CurveManager curveManager;
	private PUsManager pusManager;
	private OrderManager orderManager;
	private StartBoosterManager startBoosterManager;
	private CharManager charManager;
	private PropertyManager propertyManager;
	private RecipeManager recipeManager;
	
	/// <summary>
	/// Found through the MainCamera tag; all the Turn... and ResumeStandByView camera calls in this
	/// class go through it.
	/// </summary>
	private MainCamera cameraControl;
	private FlatManager flatManager;
	private TimeManager timeManager;
	private DistanceManager disManager;
	private BaseTrafficControl baseTrafficControl;
	// Level Controller Managers<<<<<<<<<<<<<<<<<<<<<<<<<<<
	
	// Game Logic
	[System.NonSerialized]
	public static int dynamicObjRate;
	
	/// <summary>
	/// Read by SetNewCharPos to place the player.
	/// </summary>
	[HideInInspector]
	public Transform spawnPointTrans;
	/// <summary>
	/// Phase of play: Unstarted in the menu, Started or Fever while running, Paused, and Finished
	/// after LevelFinished; GoToMainMenu and OnApplicationPause branch on it.
	/// </summary>
	[HideInInspector]
	public LevelStatus levelStatus;
	/// <summary>
	/// Set true by DeliverArrived before LevelFinished on a completed order; the result screen
	/// reads it to choose success or failure output.
	/// </summary>
	[HideInInspector]
	public bool isLevelSuccess;
	
	/// <summary>
	/// Game mode from 0 to 4; it is set in GetOrderDetail and advanced by one in
	/// CheckRecipeUnlockInfo when a quest ends with an S rank.
	/// </summary>
	private int curOrderType;
	/// <summary>
	/// One-based count of deliveries in the current run; reset to 1 per order and raised by
	/// GetNewTargetInfo.
	/// </summary>
	private int curOrderIndex;

	/// <summary>
	/// Recipe index used to pick icons, the ingredient request and the stored distance record.
	/// </summary>
	private int curFoodIndex;
	private float curFoodPrice;
	/// <summary>
	/// Ingredients needed per food for the current recipe, taken from
	/// recipeManager.ingredientRequestArr.
	/// </summary>
	private float curIngredientRequest;
	/// <summary>
	/// Collected ingredient count, zeroed in GoToMainMenu; GetTotalCollectIngredient folds it
	/// together with collectedFood.
	/// </summary>
	[HideInInspector]
	public int collectedIngredient;
	[HideInInspector]
	public int collectedFood;
	
	/// <summary>
	/// Hard-currency cost of the next revive; StartGame sets it back to 2 and Revive doubles it.
	/// </summary>
	private int revivePrice;
	
	//Iap and rewardVideo>>>>>>>>>>>>
	private int interAdCap;
	/// <summary>
	/// False during the first GoToMainMenu call from Start, so that call skips music, day/curve
	/// changes and the interstitial ad.
	/// </summary>
	private bool isInited;
	
	//Screen Crack
	private bool isScreenCracked;
	
	//Super Caller
	private bool isCurSuperCaller;
	/// <summary>
	/// Caller index passed to the distance manager for the first target only; later targets pass
	/// -1.
	/// </summary>
	private int curCallerIndex;
	
	// ResultMenu>>>>>>>>>>>>>>>>>>>>
	private int disLeft;
	/// <summary>
	/// Quest orders use growing rank targets and may unlock the next mode on an S rank.
	/// </summary>
	private bool isQuestOrder;
	
	/// <summary>
	/// Best stored distance for this recipe and mode, loaded in GetOrderDetail for modes above 1;
	/// CheckRecord and the revive prompt compare against it.
	/// </summary>
	private int savedRecord;
	/// <summary>
	/// Value that a full rank bar represents: a distance for modes 2 to 4 (set in GetOrderDetail),
	/// a food count for modes 0 and 1 (set in ResetResultRank).
	/// </summary>
	private float totalRank;
	private float rank_S;
	private float rank_A;
	private float rank_B;
	
	/// <summary>
	/// True when the rank bar measures distance ("m" labels and record checks) rather than
	/// collected food.
	/// </summary>
	private bool isRankDis;
	
	/// <summary>
	/// Running and target amounts shared by the result counting coroutines; GetResult runs them one
	/// after another, so only one uses these at a time.
	/// </summary>
	private float curNum;
	private float tarNum;
	/// <summary>
	/// Money credited on the current result screen; the bonus step takes its percentage of this
	/// running total.
	/// </summary>
	private float totalMoney;
	
	/// <summary>
	/// Hard currency granted by CheckDynamicRoadTrapUnlock after a successful challenge; Awake also
	/// shows it as "+2" on the result menu.
	/// </summary>
	private int ChallengeReward = 2;
	// Challenge Reward will be plused after ResultMenu
	
	private float bonusReward;
	
	
	
	/// <summary>
	/// Result grade: 0 none/F, 1 B, 2 A, 3 S; an S drives the mode unlock and road-trap unlock
	/// checks.
	/// </summary>
	private int resultRank;
	
	private float curSliderValue;
	private float rankT;
	/// <summary>
	/// Next slider fraction to cross in GetResultRank: 0.3, then 0.6, then 0.9, then 200 so no
	/// further grade can be reached.
	/// </summary>
	private float curRankCheck;
	private int curRankValue;
	private bool isNewRecord;
	
	/// <summary>
	/// Counts how often the result chain reaches the rate prompt; it is a plain field, so it
	/// restarts at zero each session.
	/// </summary>
	private int rateGameIndex;
	// ResultMenu<<<<<<<<<<<<<<<<<<<<
	
	// Launch Menu>>>>>>>>>>>>>>>>>>>>>>>>>
	private string url_WeddingRush = "http://studio.example/weddingrush";
	private string url_PixelCraze = "https://play.google.com/store/apps/details?id=com.BrataTra.PixelCraze";
	private string rateUrl = "https://play.google.com/store/apps/details?id=com.BrataTra.DeliveryBear";
	
	/// <summary>
	/// Soft-currency refund worked out by CheckOldData and paid by GetRefund.
	/// </summary>
	private int oldVersionDataRefund;
	// Launch Menu<<<<<<<<<<<<<<<<<<<<<<<<<
		
	
	#region System
	
	public void Awake()
	{
		// Iap Manager
		iapManager = GameObject.Find("ManagersGroup/IapManager");
		// The IapManager and ShareSDKManagerFang objects must exist under ManagersGroup, or
		// GameObject.Find returns null and the SendMessage call throws; each one is handed this
		// GameObject so it can call back.
		iapManager.SendMessage("GetCurLevelManager", gameObject);
		
		// ShareSDK Manager
		shareSDKManagerFang = GameObject.Find("ManagersGroup/ShareSDKManagerFang");
		shareSDKManagerFang.SendMessage("GetCurLevelManager", gameObject);
		
		// Mobile ADs>>>>>>>>>>>>>>>>>>>>>
		guiManager = (GuiManager)gameObject.GetComponent(typeof(GuiManager));
		
		// guiManager is fetched first because adsManager.Init receives it.
		adsManager = (ADsManager)GameObject.Find("ManagersGroup/ADsManager").GetComponent(typeof(ADsManager));
		adsManager.Init (this, guiManager);
		// Mobile ADs<<<<<<<<<<<<<<<<<<<<<
		
		// Other Managers>>>>>>>>>>>>>>>>>>>
		challengeManager = (ChallengeManager)gameObject.GetComponent(typeof(ChallengeManager));
		curveManager = (CurveManager)gameObject.GetComponent(typeof(CurveManager));
		pusManager = (PUsManager)gameObject.GetComponent(typeof(PUsManager));
		orderManager = (OrderManager)gameObject.GetComponent(typeof(OrderManager));
		startBoosterManager = (StartBoosterManager)gameObject.GetComponent(typeof(StartBoosterManager));
		charManager = (CharManager)gameObject.GetComponent(typeof(CharManager));
		propertyManager = (PropertyManager)gameObject.GetComponent(typeof(PropertyManager));
		recipeManager = (RecipeManager)gameObject.GetComponent(typeof(RecipeManager));
		
		dayManager = (DayManager)gameObject.GetComponent(typeof(DayManager));
		
		// These two lookups use tags instead of GetComponent on this object, so the scene must
		// contain objects tagged MainCamera and FlatManager with those components.
		cameraControl = (MainCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainCamera));
		flatManager = (FlatManager)GameObject.FindWithTag("FlatManager").GetComponent(typeof(FlatManager));
		timeManager = (TimeManager)gameObject.GetComponent(typeof(TimeManager));
		disManager = (DistanceManager)gameObject.GetComponent(typeof(DistanceManager));
		baseTrafficControl = (BaseTrafficControl)gameObject.GetComponent(typeof(BaseTrafficControl));
		// Other Managers<<<<<<<<<<<<<<<<<<<<
		
		
		InitializeLanguage();
		
		// Recipe and property data are initialised here in Awake, while the PUs manager waits
		// until Start.
		recipeManager.Initialize();
		propertyManager.Initialize();
		
		// Currency labels are filled from the Database before any menu is shown; later changes go
		// through UpdateSoftCurrency and UpdateHardCurrency.
		guiManager.HUD.hud_CoinLabel.text = Database.Instance.softCurrency.ToString();
		guiManager.HUD.hud_GoldLabel.text = Database.Instance.hardCurrency.ToString();
		
		guiManager.ResultMenu.menu_ChallengeTicketLabel.text = "+" + ChallengeReward;
		

		// Gives gamepad users confirm and back on joystick buttons 0 and 1.
		GamepadInit();
		
		// Forces a garbage collection once setup is finished.
		System.GC.Collect();
	}
	
	public void GamepadInit()
	{
		uicamera.submitKey1 = KeyCode.JoystickButton0;
		uicamera.cancelKey1 = KeyCode.JoystickButton1;
	}
	
	/// <summary>
	/// Builds the main menu once with isInited still false, sets the flag so later GoToMainMenu
	/// calls do their full work, then starts the startup flow of refund and tutorials.
	/// </summary>
	public void Start()
	{
		pusManager.Initialize();
		
		GoToMainMenu();
		
		isInited = true;
		
		guiManager.HUD.trigger_MainMenu.SendMessage("OnClick");
		
		CheckStartUpFlow();
	}
	
	/// <summary>
	/// Resets the world, player, pools, boosters, challenges and orders for a new run and zeroes
	/// the collection counters. When isInited is set it also plays idle music and may show an
	/// interstitial, and it advances the day and curve only if the previous run had reached
	/// Finished.
	/// </summary>
	public void GoToMainMenu()
	{
		guiManager.HUD.trigger_MainMenu.SendMessage("OnClick");

		// Resets are ordered before the standby camera and menu refreshes so the menu shows a
		// cleared scene.
		flatManager.Reset();
		PlayerCtrl.Instance.Reset();
		PoolManager.Instance.Reset();

		cameraControl.TurnStaybyView();

		startBoosterManager.RefreshBoosters();
		startBoosterManager.CheckButtonStatus();

		challengeManager.CheckAndGetNewChallenge();

		orderManager.RefreshAllOrders();
		orderManager.CheckOrderMenuRefreshButtonStatus();

		collectedIngredient = 0;
		collectedFood = 0;

		timeManager.ResetGameSpeed();
		// Static spawn rate starts each menu visit at 6; UpdateDynamicObjRate later lowers it
		// toward the Database value.
		dynamicObjRate = 6;

		guiManager.TutorMenu.modeTrigger_Marathon.SetActive(false);
		guiManager.TutorMenu.modeTrigger_Endless.SetActive(false);
		guiManager.TutorMenu.modeTrigger_YOLO.SetActive(false);
		guiManager.TutorMenu.modeTrigger_Crazy.SetActive(false);

		baseTrafficControl.enabled = true;

		if(isInited)
		{
			// levelStatus still holds the previous run's state here, because it is set to
			// Unstarted only at the end of this method.
			if(levelStatus == LevelStatus.Finished)
			{
				AudioManager.Instance.UpdateBgmIndex();
				
				dayManager.UpdateDayTime(true);
				//Set day or night
				curveManager.RandomCurve();
			}
			
			AudioManager.Instance.PlayBgmIdle();
			
			Show_Interstitial();
		}
		
		// Rewarded video is requested on every menu visit; levelStatus is then set to Unstarted
		// last so the Finished check above saw the old value.
		Get_RewardedVideo();
		
		// Statuc Done >>>>>>>>>>>>>>>>>>>>>
		levelStatus = LevelStatus.Unstarted;
		// Statuc Done <<<<<<<<<<<<<<<<<<<<<
	}

	/// <summary>
	/// GetResult sets isScreenCracked with a 1-in-8 chance; when it is set, this shows the
	/// cracked-phone screen with a reboot bar instead of the order list.
	/// </summary>
	public void CheckScreenCrack()
	{
		if(isScreenCracked)
		{
			guiManager.MainMenu.orderGroup.SetActive(false);
			guiManager.MainMenu.phoneCrackedMenu.SetActive(true);
			guiManager.MainMenu.rebootingFillGroup.SetActive(true);
			// Random.Range with int arguments excludes the upper bound, so this picks one of the
			// tutor keys 0 to 6.
			guiManager.MainMenu.rebootingTutorLabel.key = "CrackedTutor_" + Random.Range(0,7);
		}
		else
		{
			guiManager.MainMenu.orderGroup.SetActive(true);
			
			// The first time, the order tutorial opens before the phone voice; afterwards only the
			// voice plays.
			if(Database.Instance.tutorOrderMenu == 0)
				StartCoroutine(ShowTutorOrderMenu());
			else
				StartCoroutine(PlayPickUpPhoneVocal());
		}
	}
	
	/// <summary>
	/// Waits 0.2 s before opening the order tutorial, then plays the pick-up voice.
	/// </summary>
	public IEnumerator ShowTutorOrderMenu()
	{
		yield return new WaitForSeconds(0.2f);
		
		guiManager.TutorMenu.trigger_OrderMenu.SendMessage("OnClick");
		
		StartCoroutine(PlayPickUpPhoneVocal());
	}
	
	/// <summary>
	/// Plays one of PhonePickUp_1 to PhonePickUp_6 (int range, upper bound excluded) after 0.3 s.
	/// </summary>
	public IEnumerator PlayPickUpPhoneVocal()
	{
		yield return new WaitForSeconds(0.3f);
				
		AudioManager.Instance.Play("PhonePickUp_" + Random.Range(1,7));
	}
	
	public void RebootingPhone()
	{
		StartCoroutine(RebootingPhoneCoroutine());
	}
	
	/// <summary>
	/// Fills the reboot bar from 0 to 1 at half of Time.deltaTime per frame, about two seconds of
	/// scaled time, then clears the crack flag and shows the OK button.
	/// </summary>
	public IEnumerator RebootingPhoneCoroutine()
	{
		float bootingT;
		bootingT = 0;
		
		while(bootingT < 1)
		{
			// Time.deltaTime is scaled, so the bar stops filling while Time.timeScale is 0.
			bootingT += Time.deltaTime * 0.5f;
			
			guiManager.MainMenu.rebootingFill.fillAmount = bootingT;
			
			yield return null;
		}
		
		isScreenCracked = false;
		
		guiManager.MainMenu.rebootingFillGroup.SetActive(false);
		guiManager.MainMenu.phoneFixedOKButton.SetActive(true);	
	}
	
	/// <summary>
	/// Plays a random pick-up voice when the repaired phone is confirmed.
	/// </summary>
	public void PhoneFixed()
	{
		AudioManager.Instance.Play("PhonePickUp_" + Random.Range(1,7));
	}
	
	
	
	// Order Things
	public void GetOrderDetail(int orderType, int foodIndex, float foodPrice, bool isQuest, bool isSuperCaller, int callerIndex)
	{
		// A new order starts at delivery 1 with no combo bonus.
		curOrderIndex = 1;
		
		bonusReward = 0;
		
		curOrderType = orderType;
		
		curFoodIndex = foodIndex;
		curFoodPrice = foodPrice;
		
		isQuestOrder = isQuest;

		// The recipe index must be valid for ingredientRequestArr, or this indexing throws.
		curIngredientRequest = recipeManager.ingredientRequestArr[curFoodIndex];

		isCurSuperCaller = isSuperCaller;
		curCallerIndex = callerIndex;

		// The true flag and the real caller index are used only for the first target;
		// GetNewTargetInfo passes false and -1.
		disManager.GetOrderDistance(true, curOrderType, curOrderIndex, isCurSuperCaller, curCallerIndex);
		
		// Rank Calc>>>>>>>>>>>>>>>>>>>>>>>>
		if(curOrderType > 1) 
		{
			// Modes 0 and 1 skip this block; their rank scale comes later from collected food in
			// ResetResultRank.
			savedRecord = Database.Instance.recipeRecord[curFoodIndex].record[curOrderType];
			
			if(isQuestOrder)
			{
				// Quest targets grow with the recipe index: YOLO 500 + 300 per index, other modes
				// 2000 + 500 per index. For mode 2 and index 2: 2000 + 500 + 500 = 3000, giving S
				// 2700, A 1800, B 900.
				if(curOrderType == 3)
				{
					totalRank = 500;
					for(var curCheck=0; curCheck<curFoodIndex; curCheck++)
						totalRank += 300;
				}
				else
				{
					totalRank = 2000;
					for(var i=0; i<curFoodIndex; i++)
						totalRank += 500;
				}
				
				rank_S = Mathf.Floor(totalRank * 0.9f);
				rank_A = Mathf.Floor(totalRank * 0.6f);
				rank_B = Mathf.Floor(totalRank * 0.3f);
			}
			else
			{
				// Non-quest orders use a flat scale of 500 for YOLO and 2000 for the other
				// distance modes.
				if(curOrderType == 3)
					totalRank = 500;
				else
					totalRank = 2000;
				
				rank_S = Mathf.Floor(totalRank * 0.9f);
				rank_A = Mathf.Floor(totalRank * 0.6f);
				rank_B = Mathf.Floor(totalRank * 0.3f);
			}
			
		}
		// Rank Calc<<<<<<<<<<<<<<<<<<<<<<<<
		
		
		//Crazy Mode Start directly
		if(orderType == 4)
			StartGame(-1);
		else	
		{		
			// Every mode except Crazy opens the booster menu here; Crazy instead calls
			// StartGame(-1) directly, so no start booster is spawned.
			guiManager.HUD.trigger_BoosterMenu.SendMessage("OnClick");
			
			if(Database.Instance.tutorBoosterMenu == 0)
				StartCoroutine(ShowTutorBoosterMenu());
		}
	}

	/// <summary>
	/// Opens the booster tutorial 0.2 s after the booster menu.
	/// </summary>
	public IEnumerator ShowTutorBoosterMenu()
	{
		yield return new WaitForSeconds(0.2f);
		guiManager.TutorMenu.trigger_BoosterMenu.SendMessage("OnClick");
	}



	//Property	
	public void TurnPropertyView()
	{
		cameraControl.TurnPropertyView();
	}
	
	//Char	
	public void TurnCharView()
	{
		cameraControl.TurnCharView();
	}
	
	// SubMenu	
	public void TurnSubMenuView()
	{
		cameraControl.TurnSubMenuView();
	}	
	
	// Back from SubMenu	
	public void ResumeStandByView()
	{
		cameraControl.ResumeStandByView();
	}
	
	public void StartUpSpeedUpView()
	{
		cameraControl.SpeedUpEFX();
	}

	
	
	// StartGame Things
	public void StartGame(int pusIndex)
	{	
		// Configures timer, PUs generation, bars and HUD labels per mode. Arcade and Marathon pass
		// false with a 0.1 or 0.2 value to SetDiffcultCheckInfo; the other modes pass true with 0.
		// Any other curOrderType only logs.
		switch (curOrderType) 
		{	
		// Arcade shows neither the in-game mode label nor the total-distance label.
		case 0 :// Arcade
				
			 disManager.SetDiffcultCheckInfo(false,0.1f, string.Empty); //for arcard and marathon only
			 timeManager.InitTime(disManager.tarDis, false);
			
			 guiManager.HUD.hud_LifeTimerGroup.SetActive(true);
			
			 flatManager.SetGeneratePUs(true, false);	
			
			 guiManager.HUD.hud_RushBarGroup.SetActive(true);
			 guiManager.HUD.hud_GasBarGroup.SetActive(false);
			break;
		
		// Marathon's order label starts at "1/3", matching the three deliveries DeliverArrived
		// expects.
		case 1 :// Marathon
				
			 disManager.SetDiffcultCheckInfo(false,0.2f, guiManager.HUD.hud_Ref_NextOrderIndex.text + " 1/3"); //for arcard and marathon only
			 timeManager.InitTime(disManager.tarDis, false);
			
			 guiManager.HUD.hud_LifeTimerGroup.SetActive(true);
			
			 flatManager.SetGeneratePUs(true, false);	
			
			 guiManager.HUD.hud_RushBarGroup.SetActive(true);
			 guiManager.HUD.hud_GasBarGroup.SetActive(false);
			
			guiManager.HUD.hud_IGModeLabelLocalize.key = "OrderType_" + curOrderType;
			guiManager.HUD.hud_IGModeLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			
			guiManager.HUD.hud_TotalDisLabel.text = "0m";
			guiManager.HUD.hud_TotalDisLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			guiManager.HUD.hud_TotalDisLabelObj.SetActive(true);
			
			if(Database.Instance.tutorMarathon == 0)
				guiManager.TutorMenu.modeTrigger_Marathon.SetActive(true);
				
			break;

		// Endless keeps the life timer, unlike YOLO and Crazy.
		case 2 ://Endless
				
			 disManager.SetDiffcultCheckInfo(true,0, guiManager.HUD.hud_Ref_NextOrderIndex.text + " 1");  //for endless and YOLO mode
			 timeManager.InitTime(disManager.tarDis, false);
			
			 guiManager.HUD.hud_LifeTimerGroup.SetActive(true);
			
			 flatManager.SetGeneratePUs(true, false);
			
			 guiManager.HUD.hud_RushBarGroup.SetActive(true);
			 guiManager.HUD.hud_GasBarGroup.SetActive(false);
			
			guiManager.HUD.hud_IGModeLabelLocalize.key = "OrderType_" + curOrderType;
			guiManager.HUD.hud_IGModeLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			
			guiManager.HUD.hud_TotalDisLabel.text = "0m";
			guiManager.HUD.hud_TotalDisLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			guiManager.HUD.hud_TotalDisLabelObj.SetActive(true);
			
			if(Database.Instance.tutorEndless == 0)
				guiManager.TutorMenu.modeTrigger_Endless.SetActive(true);
			
			break;
			
		// YOLO has no timer; SetUpdateTimer also ignores modes above 2, so the time manager is not
		// enabled for it.
		case 3 ://YOLO
				
			 disManager.SetDiffcultCheckInfo(true,0, guiManager.HUD.hud_Ref_NextOrderIndex.text + " 1");  //for endless and YOLO mode
			//no time limitation
			//no sign for Timer
			
			 guiManager.HUD.hud_LifeTimerGroup.SetActive(false);
			
			// YOLO passes true as the second PUs-generation flag, unlike every other mode.
			flatManager.SetGeneratePUs(true, true);
			
			 guiManager.HUD.hud_RushBarGroup.SetActive(true);
			 guiManager.HUD.hud_GasBarGroup.SetActive(false);
			
			guiManager.HUD.hud_IGModeLabelLocalize.key = "OrderType_" + curOrderType;
			guiManager.HUD.hud_IGModeLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			
			guiManager.HUD.hud_TotalDisLabel.text = "0m";
			guiManager.HUD.hud_TotalDisLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			guiManager.HUD.hud_TotalDisLabelObj.SetActive(true);
			
			if(Database.Instance.tutorYOLO == 0)
				guiManager.TutorMenu.modeTrigger_YOLO.SetActive(true);
			
			break;
			
		// Crazy generates no PUs and swaps the rush bar for the gas bar.
		case 4 ://Crazy
				
			 disManager.SetDiffcultCheckInfo(true,0, guiManager.HUD.hud_Ref_NextOrderIndex.text + " 1");  //for endless and YOLO mode
			//no time limitation
			//no sign for Timer
			
			 guiManager.HUD.hud_LifeTimerGroup.SetActive(false);
			
			flatManager.SetGeneratePUs(false, false);
			
			 guiManager.HUD.hud_RushBarGroup.SetActive(false);
			 guiManager.HUD.hud_GasBarGroup.SetActive(true);
			
			guiManager.HUD.hud_IGModeLabelLocalize.key = "OrderType_" + curOrderType;
			guiManager.HUD.hud_IGModeLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			
			guiManager.HUD.hud_TotalDisLabel.text = "0m";
			guiManager.HUD.hud_TotalDisLabel.color = guiManager.HUD.orderModeColor[curOrderType];
			guiManager.HUD.hud_TotalDisLabelObj.SetActive(true);
				
			if(Database.Instance.tutorCrazy == 0)
				guiManager.TutorMenu.modeTrigger_Crazy.SetActive(true);
			
			break;
		
		default: Debug.Log("Someting is wrong in StartGame()");
                 break;	
		}
		
		// Turns the time manager on for modes 0 to 2 only.
		SetUpdateTimer(true);	
		
		StartCoroutine(AudioManager.Instance.PlayBgmGame());
		
		
		//Common things	
		guiManager.HUD.hud_IGMFoodSprite.spriteName = "FoodIcon_" + curFoodIndex;
		guiManager.HUD.hud_IGMFoodSprite.MakePixelPerfect();
		
		guiManager.HUD.hud_CollectedFoodLabel.text = "0";
		guiManager.HUD.hud_CollectFoodFill.fillAmount = 0;
		
		// The pool must know the recipe's collectable types before the first group of collectables
		// is created.
		PoolManager.Instance.GetCollectObjTypes(curFoodIndex);
		flatManager.CreateFirstGroupCollectObjs();
		
		// The ingredient request goes to the player controller with the mode.
		StartCoroutine(PlayerCtrl.Instance.StartGame(curOrderType, curIngredientRequest));
		
		cameraControl.ResumeStandByView();	
		
		// -1 means no start booster was chosen, as in the Crazy path from GetOrderDetail.
		if(pusIndex != -1)
			PoolManager.Instance.SpawnStartBoostPUs(pusIndex);

		
		
		// The slow-motion effect at the start of a run ends through StopSlowMotion or the time
		// manager itself.
		StartSlowMotion();
		
		guiManager.HUD.trigger_StartGame.SendMessage("OnClick");
		
		// The start-up mode banner is shown for every mode except Arcade.
		if(curOrderType != 0)
		{
			guiManager.HUD.hud_StartUpModeLabel.key = "OrderType_" + curOrderType;
			foreach(var item in guiManager.HUD.hud_StartUpSpriteArr)
				item.color = guiManager.HUD.orderModeColor[curOrderType]; 
				
			guiManager.HUD.hud_StartUpModeGroup.SetActive(true);
		}
		
		guiManager.HUD.hud_PauseModeLabelLocalize.key = "OrderType_" + curOrderType;
		guiManager.HUD.hud_PauseModeLabel.color = guiManager.HUD.orderModeColor[curOrderType];
		
		// Each run starts with a revive cost of 2 hard currency.
		revivePrice = 2;
		orderManager.SetOffIsUnlockedNewMode();
		orderManager.DeleteAllCallerIcons();
		
		// Ambient traffic is turned off for the run and turned back on in GoToMainMenu.
		baseTrafficControl.enabled = false;
		
		//Change Level Status
		levelStatus = LevelStatus.Started;
		
		// Ads are requested at run start so they can be shown on the next menu visit.
		Get_Interstitial();
		Get_RewardedVideo();
		
		StartCoroutine(baseTrafficControl.DisableAllVehicles());
		
		// The start-up speed button is sent its out trigger four seconds into the run.
		StartCoroutine(StartUpSpeedUpButton());
	}

	/// <summary>
	/// Waits 4 s of scaled time, then closes the start-up speed button.
	/// </summary>
	public IEnumerator StartUpSpeedUpButton()
	{
		yield return new WaitForSeconds(4.0f);
		guiManager.HUD.trigger_StartUpSpeedOut.SendMessage("OnClick");
	}
	
	//SlowMotion
	public void StartSlowMotion()
	{
		// Started by name because Unity's StopCoroutine(string) can stop only coroutines started
		// with the string overload, which StopSlowMotion relies on.
		timeManager.StartCoroutine("SlowMotionEffect");
	}
	
	public void StopSlowMotion()
	{
		timeManager.StopCoroutine("SlowMotionEffect");
	}

	public int GetCurOrderType()
	{
		return curOrderType;
	}
	

	// In Game Things
	public void UpdateDis()
	{
		// Passes each distance update through to the distance manager.
		disManager.UpdateDistance();
	}
	
	/// <summary>
	/// Handles a completed delivery. Arcade succeeds on the first one, Marathon succeeds once
	/// curOrderIndex reaches 3, and Endless, YOLO and Crazy keep going, adding a combo bonus and a
	/// new target each time. An unknown mode does nothing.
	/// </summary>
	public void DeliverArrived()
	{
		switch(curOrderType) 
		{
		case 0 :
			isLevelSuccess = true;	
			LevelFinished();
			break;
		
		case 1 :
			// curOrderIndex 1 and 2 get a new target; the third delivery finishes the run.
			if(curOrderIndex < 3)
				GetNewTargetInfo();
			else
			{			
				isLevelSuccess = true;	
				LevelFinished();
			}
			break;

		case 2 :
			GetComboReward();
			GetNewTargetInfo();
			break;
			
		case 3 :
			GetComboReward();
			GetNewTargetInfo();
			break;
			
		case 4:
			GetComboReward();
			GetNewTargetInfo();
			break;
		}
	}

	/// <summary>
	/// Adds 10 percentage points per delivery in endless-style modes; three deliveries give "+30%",
	/// which GetResultBonusReward later applies to the run's money.
	/// </summary>
	public void GetComboReward()
	{
		bonusReward += 10;
		
		guiManager.HUD.hud_RequestResultReward.text = "+" + bonusReward + "%";
		
		// Toggled off and back on so the result group is enabled again even when already showing.
		guiManager.HUD.hud_RequestResultGroup.SetActive(false);
		guiManager.HUD.hud_RequestResultGroup.SetActive(true);
	}
	
	/// <summary>
	/// Moves to the next delivery: fetches its distance, sets a new target time from it, updates
	/// the order label ("n/3" in Marathon, "n" otherwise) and repositions the label.
	/// </summary>
	public void GetNewTargetInfo()
	{
		curOrderIndex += 1;
			
		disManager.GetOrderDistance(false, curOrderType, curOrderIndex,isCurSuperCaller, -1);
		timeManager.GetNewTarTime(disManager.tarDis);
		
		if(curOrderType == 1)
			guiManager.HUD.hud_OrderIndexLabel.text = guiManager.HUD.hud_Ref_NextOrderIndex.text + " " + curOrderIndex + "/3"; 
		else
			guiManager.HUD.hud_OrderIndexLabel.text = guiManager.HUD.hud_Ref_NextOrderIndex.text + " " + curOrderIndex; 
			
		// Modes 0 to 2 place the next-order label at y -25 and modes 3 and 4 at y 45, keeping only
		// the existing x and z.
		if(curOrderType <= 2)
		{	
			int temp_OrderIndexLabelPosY;
			temp_OrderIndexLabelPosY = -25;
			Vector3 temp_WidgetLableVect3;
			
			temp_WidgetLableVect3 = guiManager.HUD.hud_NextOrderTrans.localPosition;
			temp_WidgetLableVect3.y = temp_OrderIndexLabelPosY;
			guiManager.HUD.hud_NextOrderTrans.localPosition = temp_WidgetLableVect3;
		}
		else
		{
			int temp_OrderIndexLabelPosY_Challenge = 45;
			Vector3 temp_WidgetLableVect3_Challenge;
			
			temp_WidgetLableVect3_Challenge = guiManager.HUD.hud_NextOrderTrans.localPosition;
			temp_WidgetLableVect3_Challenge.y = temp_OrderIndexLabelPosY_Challenge;
			guiManager.HUD.hud_NextOrderTrans.localPosition = temp_WidgetLableVect3_Challenge;
		}
		
		AudioManager.Instance.Play("NewOrder");
	}
	
	/// <summary>
	/// Modes 3 and 4 have no timer, so calls for them are ignored.
	/// </summary>
	public void SetUpdateTimer(bool isOn)
	{
		if(curOrderType > 2)
			return;
		
		timeManager.enabled = isOn;
	}
	
	/// <summary>
	/// The type value is passed straight to the time manager.
	/// </summary>
	public void GetExtraTime(int type)
	{
		timeManager.GetExtraTime(type);
	}

	// Pause Things
	public void PauseGame()
	{		
		// Stops slow motion first so it cannot touch time while paused, then freezes updates and
		// sets Time.timeScale to 0 last.
		StopSlowMotion();
				
		levelStatus = LevelStatus.Paused;
		
		SetUpdateTimer(false);

		PlayerCtrl.Instance.SetUpdatingStatus(false);
		
		AudioManager.Instance.PauseBGMVolume();
		
		cameraControl.pauseShake(true);
		// A time scale of 0 also stalls any coroutine here that waits with WaitForSeconds or
		// counts Time.deltaTime.
		Time.timeScale = 0;
	}		
	
	/// <summary>
	/// Returns to Fever or Started according to the player state, restarts updates, audio and
	/// shake, and restarts slow motion.
	/// </summary>
	public void ResumeGame()
	{
		// In fever the timer is left off, so SetUpdateTimer(true) runs only for the Started case.
		if(PlayerCtrl.Instance.isFever)
			levelStatus = LevelStatus.Fever;
		else
		{
			levelStatus = LevelStatus.Started;
			SetUpdateTimer(true);
		}
		
		PlayerCtrl.Instance.SetUpdatingStatus(true);
		
		AudioManager.Instance.ResumeBGMVolume();
		
		cameraControl.pauseShake(false);
		
        //Resume slowmotion
        StartSlowMotion();
	}
	
	/// <summary>
	/// When the app is backgrounded during active play, the pause button is clicked so the normal
	/// pause path and menu run.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if(paused)
			if((levelStatus == LevelStatus.Started) || (levelStatus == LevelStatus.Fever))
				guiManager.HUD.hud_PauseButton.SendMessage("OnClick");
	}
	
	
	// LevelFinish	
	public void LevelFinished()
	{
		// Game speed is saved before the status changes; Revive restores it through
		// ReviveGameSpeed.
		timeManager.SaveGameSpeed();
		levelStatus = LevelStatus.Finished;
		SetUpdateTimer(false);
		
		// The finished screen opens first, then the player plays its finish animation.
		guiManager.ResultMenu.trigger_LevelFinished.SendMessage("OnClick");

		if(isLevelSuccess)
		{	
			StartCoroutine(PlayerCtrl.Instance.Finished(true));
			
			// A successful Endless run shows "TimesUp", YOLO and Crazy show "GameOver", and Arcade
			// and Marathon successes show no label; a failed run of any mode shows "TimesUp".
			if(curOrderType == 2)
			{
				guiManager.HUD.hud_FinishedLabelLocalize.key = "TimesUp";
				guiManager.HUD.hud_FinishedLabel.SetActive(true);
			}
			else if(curOrderType == 3 || curOrderType == 4)
			{
				guiManager.HUD.hud_FinishedLabelLocalize.key = "GameOver";
				guiManager.HUD.hud_FinishedLabel.SetActive(true);
			}
		}
		else
		{
			StartCoroutine(PlayerCtrl.Instance.Finished(false));
			
			guiManager.HUD.hud_FinishedLabelLocalize.key = "TimesUp";
			
			guiManager.HUD.hud_FinishedLabel.SetActive(true);	
		}	
	}
	
	/// <summary>
	/// Offers a revive only in modes 2 to 4, after more than 100 m and when the player can pay. It
	/// also requires a positive distance left to the quest target or the saved record; otherwise
	/// the result menu opens directly.
	/// </summary>
	public void CheckReviveMenu()
	{
		if((curOrderType >= 2) && (disManager.curDis > 100) && CheckHardCurrency(revivePrice))
		{
			if(isQuestOrder)
			{
				// For a quest, totalRank is the full target distance: with 3000 and 2400 m run,
				// the prompt shows 600m.
				disLeft = (int)(totalRank - disManager.curDis);
				guiManager.ResultMenu.menu_ReviveDesLocalize.key = "ReviveInfo_Quest";
			}
			else
			{
				// For a normal order the gap is to the saved record, so with no record beyond the
				// current distance the revive is skipped.
				disLeft = (int)(savedRecord - disManager.curDis);
				guiManager.ResultMenu.menu_ReviveDesLocalize.key = "ReviveInfo_Record";
			}
			
			if(disLeft > 0)
			{
				guiManager.ResultMenu.menu_ReviveDisLeftNumLabel.text = disLeft+"m";
				guiManager.ResultMenu.menu_ReviveNumLabel.text = revivePrice.ToString();
				
				guiManager.ResultMenu.trigger_ReviveMenu.SendMessage("OnClick");
			}
			else
				ShowResultMenu();
		}
		else
			ShowResultMenu();
	}

    /// <summary>
    /// Puts the run back into Started, charges the current price, and doubles the next price up to
    /// a cap of 99: 2, 4, 8, 16, 32, 64, then 99.
    /// </summary>
    public void Revive()
	{
		levelStatus = LevelStatus.Started;
		
		SetUpdateTimer(true);
		
		StartCoroutine(PlayerCtrl.Instance.Revive());
		
		// Only Endless reinitialises its timer, with true as the second argument.
		if(curOrderType == 2)
			timeManager.InitTime(disManager.tarDis, true);
		
		UpdateHardCurrency(-revivePrice, true);
		
		revivePrice = revivePrice * 2;
		
		if(revivePrice > 99)
			revivePrice = 99;
			
		timeManager.ReviveGameSpeed();
	}
	
    /// <summary>
    /// Lowers the music, resets every result widget to its zero state, then opens the menu;
    /// GetResult later animates the values up.
    /// </summary>
    public void ShowResultMenu()
	{	
		StartCoroutine(AudioManager.Instance.ReduceBGMVolume());
		
		ResetResultMenu();
		
		guiManager.ResultMenu.trigger_ResultMenu.SendMessage("OnClick");		
	}	

	
	/// <summary>
	/// Clears the result menu for the current mode: date, food line, time or bonus row, total,
	/// success or failure window, and rank widgets, then sets the rank scale through
	/// ResetResultRank.
	/// </summary>
	public void ResetResultMenu()
	{
		guiManager.ResultMenu.menu_ModeLabel.key = "OrderType_" + curOrderType;
		
		// Month, day, hour and minute are zero-padded by hand, so a month of 3 becomes "03".
		System.DateTime times = System.DateTime.Now;
		string month, day, hour, minute;
		
		if(times.Month < 10)
			month = "0" + times.Month;
		else
			month = "" + times.Month;
		
		if(times.Day < 10)
			day = "0" + times.Day;
		else
			day = "" + times.Day;
		
		if(times.Hour < 10)
			hour = "0" + times.Hour;
		else
			hour = "" + times.Hour;
		
		if(times.Minute < 10)
			minute = "0" + times.Minute;
		else
			minute = "" + times.Minute;
		
		
		// Chinese shows year/month/day; every other language shows month/day/year.
		if(Localization.language == "Chinese")
			guiManager.ResultMenu.menu_DateLabel.text =  times.Year + " / " + month + " / " + day + "   " + hour + " : " + minute;
		else
			guiManager.ResultMenu.menu_DateLabel.text = month + " / " + day + " / " + times.Year + "   " + hour + " : " + minute;
		
		
		//FoodMoneyLabel
		guiManager.ResultMenu.menu_FoodIcon.spriteName = "FoodIcon_" + curFoodIndex;
		guiManager.ResultMenu.menu_FoodIcon.MakePixelPerfect();
		
		guiManager.ResultMenu.menu_FoodQuantityLabel.text = "x" + collectedFood;
		
		guiManager.ResultMenu.menu_FoodMoneyLabel.text = "$0";
		
		
 		// Modes 0 and 1 show the time row and the others show the combo bonus row.
 		if(curOrderType <= 1)
			ResetRewardTimeOrBonus(true);
		else
			ResetRewardTimeOrBonus(false);

		
		//Total Money
		totalMoney = 0;
		guiManager.ResultMenu.menu_TotalMoneyLabel.text = "$0";
		
		//Success or Failed Window
		if((curOrderType < 2) && (isLevelSuccess == false))
		{
			// The failure window appears only for a failed Arcade or Marathon run; distance modes
			// always show success.
			guiManager.ResultMenu.menu_SuccessIconGroup.SetActive(false);
			guiManager.ResultMenu.menu_FailedGroup.SetActive(true);
		}
		else
		{
			guiManager.ResultMenu.menu_SuccessIconGroup.SetActive(true);
			guiManager.ResultMenu.menu_FailedGroup.SetActive(false);
		}	

		
		//RankGroup
		resultRank = 0;
		
		// Rank starts at "F" with an empty bar and no reward.
		guiManager.ResultMenu.menu_CurRankLabel.text = "F";
		guiManager.ResultMenu.menu_RankSlider.value = 0;
		
		guiManager.ResultMenu.menu_RankRewardLabel.text = "+0";
		guiManager.ResultMenu.menu_RankIcon.gameObject.SetActive(false);
		
		ResetResultRank();	
	}
	
	/// <summary>
	/// Shows either the time group or the bonus group, never both, and resets the chosen group's
	/// money to "$0".
	/// </summary>
	public void ResetRewardTimeOrBonus(bool isTime)
	{
		guiManager.ResultMenu.menu_TimeGroup.SetActive(isTime);
		
		if(isTime)
		{
			// The remaining time is copied as text from the HUD timer label.
			guiManager.ResultMenu.menu_TimerLabel.text = guiManager.HUD.hud_LifeTimerLabel.text;
			
			guiManager.ResultMenu.menu_TimeMoneyLabel.text = "$0";
		
			guiManager.ResultMenu.menu_TimeSuccessIcon.SetActive(false);
			guiManager.ResultMenu.menu_TimeFailedIcon.SetActive(false);
		}
		
		guiManager.ResultMenu.menu_BonusGroup.SetActive(!isTime);
		
		if(!isTime)
		{
			guiManager.ResultMenu.menu_BonusLabel.text = "+" + bonusReward + "%";
			
			guiManager.ResultMenu.menu_BonusMoneyLabel.text = "$0";
		}
		
	}
	
	/// <summary>
	/// Sets the rank scale and label style. Modes 0 and 1 rank collected food against a target
	/// derived from distance, while the others rank distance using the totalRank from
	/// GetOrderDetail.
	/// </summary>
	public void ResetResultRank()
	{
		if(curOrderType <= 1)
		{
			// Target food count: floor(tarTotalDis × 0.01 × rankIngredientsRequest) ingredients
			// divided by the recipe's per-food request. With 1500, 20 and 4: floor(15 × 20) = 300,
			// then 300 / 4 = 75 foods.
			int totalRequest = Mathf.FloorToInt((disManager.tarTotalDis * 0.01f) * Database.Instance.rankIngredientsRequest);
			totalRank = Mathf.FloorToInt(totalRequest/curIngredientRequest);
			
			// With totalRank 75 these give 67.5, 45 and 22.5.
			rank_S = (Mathf.Floor(totalRank * 9)/10);
			rank_A = (Mathf.Floor(totalRank * 6)/10);
			rank_B = (Mathf.Floor(totalRank * 3)/10);
			
			isRankDis = false;
			guiManager.ResultMenu.menu_RankMarkIcon.spriteName = "FoodIcon_" + curFoodIndex;
			guiManager.ResultMenu.menu_RankTypeLabel.text = "x0";
		}
		else
		{
			isRankDis = true;
			guiManager.ResultMenu.menu_RankMarkIcon.spriteName = "ResultMenu_TotalDis";
			guiManager.ResultMenu.menu_RankTypeLabel.text = "0m";
		}
		
		guiManager.ResultMenu.menu_RankMarkIcon.MakePixelPerfect();
		
		guiManager.ResultMenu.menu_NewRecordLabel.SetActive(false);

		
		// Quest orders show the rank-unlock hint for this mode.
		if(isQuestOrder)
		{
			guiManager.ResultMenu.menu_RankUnlockDesLocalize.key = "RankUnlockDes_" + curOrderType;
			
			guiManager.ResultMenu.menu_RankUnlockDesObj.SetActive(true);
		}
		else
			guiManager.ResultMenu.menu_RankUnlockDesObj.SetActive(false);
	}
	
	/// <summary>
	/// Runs the result steps strictly in sequence, since they share curNum and tarNum. The order is
	/// food money, then time money and food rank for modes 0 and 1 (rank only on success), or the
	/// combo bonus and distance rank for the others.
	/// </summary>
	public IEnumerator GetResult()
	{
		yield return StartCoroutine(GetResultFood());
		
		if(curOrderType <= 1)
		{
			yield return StartCoroutine(GetResultTime());
			
			// A failed Arcade or Marathon run gets no rank animation, so resultRank stays 0.
			if(isLevelSuccess)
				yield return StartCoroutine(GetResultRank(collectedFood));
		}
		else
		{
			// The bonus must follow the food step, because it is a percentage of the money counted
			// so far.
			yield return StartCoroutine(GetResultBonusReward());
		

			yield return StartCoroutine(GetResultRank(disManager.curDis));
		}
		
		guiManager.ResultMenu.menu_RankStamp.SetActive(true);
		AudioManager.Instance.Play("ThumbsUp");
		
		// The zero amount refreshes the coin label and notifications after the direct softCurrency
		// edits; then a 1-in-8 roll (0 to 7, upper bound excluded) cracks the screen for the next
		// menu visit.
		UpdateSoftCurrency(0, false);
		
		//Screen Crack Effect
		if(Random.Range(0, 8) == 0)
			isScreenCracked = true;
	}
	
	/// <summary>
	/// Counts the food money into the player's balance one step per frame: 11 while more than 11
	/// remain, then 1 while more than 1 remains, then the remainder.
	/// </summary>
	public IEnumerator GetResultFood()
	{
		guiManager.ResultMenu.menu_FoodMoneyLabelAnim.Play();
		AudioManager.Instance.Play("ResultTic");
		
		if(collectedFood != 0)
		{
			
			curNum = 0;
			// Price times food count, rounded through CorrectFloat; the label shows this final
			// amount before counting begins.
			tarNum = curFoodPrice * collectedFood;
			tarNum = Database.Instance.CorrectFloat(tarNum);
			
			guiManager.ResultMenu.menu_FoodMoneyLabel.text = "$" + tarNum;
		
			// For 25.5: 11 → 11, 11 → 22, 1 → 23, 1 → 24, 1 → 25, then 0.5 is left.
			while(curNum < tarNum)
			{
				if(tarNum - curNum > 11)
					GetResultSoftCurrency(11);
				else if(tarNum - curNum > 1)
					GetResultSoftCurrency(1);
				else
				{
            	    // tarNum is replaced by the remainder, 0.5 in the example; adding it makes
            	    // curNum 25.5, which exceeds the new tarNum and ends the loop.
            	    tarNum -= curNum;
            	    tarNum = Database.Instance.CorrectFloat(tarNum);
            	    GetResultSoftCurrency(tarNum);
				}
		
			    yield return null;
			}
		}	
		
		yield return new WaitForSeconds(1.0f);
	}
	
	/// <summary>
	/// On success, pays out the remaining time as money in steps of 1 plus a final remainder, as in
	/// GetResultFood. On failure it shows the failed icon and pays nothing.
	/// </summary>
	public IEnumerator GetResultTime()
	{
		guiManager.ResultMenu.menu_TimeMoneyLabelAnim.Play();
		
		AudioManager.Instance.Play("ResultTic");
		AudioManager.Instance.Play("ThumbsUp");
		
		if(isLevelSuccess)
		{
			guiManager.ResultMenu.menu_TimeSuccessIcon.SetActive(true);
			
			curNum = 0;
			// Remaining time converts directly to money, one unit per unit of time left.
			tarNum = timeManager.GetTimeLeft();
			
			guiManager.ResultMenu.menu_TimeMoneyLabel.text = "$" + tarNum;
			
			// Steps of 1 mean a large time bonus takes one frame per unit.
			while(curNum < tarNum)
			{
				if(tarNum - curNum > 1)
					GetResultSoftCurrency(1);
				else
				{
            	    tarNum -= curNum;
            	    tarNum = Database.Instance.CorrectFloat(tarNum);
            	    GetResultSoftCurrency(tarNum);
				}
				
			    yield return null;
			}
		}
		else
			guiManager.ResultMenu.menu_TimeFailedIcon.SetActive(true);
		
		yield return new WaitForSeconds(1.0f);
	}
	
	
	/// <summary>
	/// Pays the combo bonus with the same 11/1/remainder stepping; it pays nothing when no delivery
	/// bonus was earned.
	/// </summary>
	public IEnumerator GetResultBonusReward()
	{
		
		guiManager.ResultMenu.menu_BonusMoneyLabelAnim.Play();
	
		AudioManager.Instance.Play("ResultTic");
		
		if(bonusReward != 0)
		{
			curNum = 0;
			// With 200 already counted and a 30% bonus: 200 × 0.3 = 60.
			tarNum = totalMoney * (bonusReward*0.01f);
			tarNum = Database.Instance.CorrectFloat(tarNum);
			
			guiManager.ResultMenu.menu_BonusMoneyLabel.text = "$" + tarNum;
		
			while(curNum < tarNum)
			{
				if(tarNum - curNum > 11)
					GetResultSoftCurrency(11);
				else if(tarNum - curNum > 1)
					GetResultSoftCurrency(1);
				else
				{
            	    tarNum -= curNum;
            	    tarNum = Database.Instance.CorrectFloat(tarNum);
            	    GetResultSoftCurrency(tarNum);
				}
		
			    yield return null;
			}
		}
		
		yield return new WaitForSeconds(1.0f);
	}
	
	/// <summary>
	/// One counting step: raises curNum, the stored soft currency and totalMoney by num, rounding
	/// each through CorrectFloat, and updates both labels with a tick sound.
	/// </summary>
	public void GetResultSoftCurrency(float num)
	{
		curNum += num;
		curNum = Database.Instance.CorrectFloat(curNum);
		
				
		// The Database field is changed directly here; UpdateSoftCurrency(0, false) at the end of
		// GetResult refreshes the HUD and notifications.
		Database.Instance.softCurrency = Database.Instance.softCurrency + num;
		Database.Instance.softCurrency = Database.Instance.CorrectFloat(Database.Instance.softCurrency);
		guiManager.HUD.hud_CoinLabel.text = Database.Instance.softCurrency.ToString();
		
		// totalMoney includes the bonus once it is paid, so the final total is food + time or food
		// + bonus.
		totalMoney += num;
		totalMoney = Database.Instance.CorrectFloat(totalMoney);
		
		guiManager.ResultMenu.menu_TotalMoneyLabel.text = "$" + totalMoney;
	
		AudioManager.Instance.Play("ResultTic");	
	}

	/// <summary>
	/// Fills the rank bar from 0 to num/totalRank, capped at 1, over about one second of scaled
	/// time. It grades B, A and S as the bar passes 0.3, 0.6 and 0.9 of the full scale and awards
	/// hard currency on each pass.
	/// </summary>
	public IEnumerator GetResultRank(int num)
	{ 
		curNum = 0;
		
		// num is an int but totalRank is a float, so this is real division: 2400 / 3000 = 0.8,
		// which passes B and A but not S.
		tarNum = num/totalRank;
		
		if(tarNum > 1)
			tarNum = 1;	

		rankT = 0;
		curRankCheck = 0.3f;
		isNewRecord = false;

		// At most one grade advances per frame, but a jump past two thresholds is picked up on the
		// following frames since the slider stays above them.
		while(rankT < 1)
		{
			rankT += Time.deltaTime;

			AudioManager.Instance.Play("ResultTic");
			curSliderValue = Mathf.Lerp(curNum, tarNum, rankT);
			guiManager.ResultMenu.menu_RankSlider.value = curSliderValue;

			// Shown value is the bar fraction scaled back: 0.5 of 3000 shows 1500m.
			curRankValue = (int)Mathf.Floor(totalRank * curSliderValue);
			if(isRankDis)
			{
				guiManager.ResultMenu.menu_RankTypeLabel.text = curRankValue + "m";
				
				if(!isNewRecord)
				 	CheckRecord(curRankValue);
			}
			else
				guiManager.ResultMenu.menu_RankTypeLabel.text = "x" + curRankValue;
			
			
			// Each threshold is crossed once because curRankCheck moves on to the next one.
			if(curSliderValue >= curRankCheck)
			{
				if(curRankCheck == 0.3f)
				{
					curRankCheck = 0.6f;
					
					resultRank = 1;
					guiManager.ResultMenu.menu_CurRankLabel.text = "B";
					guiManager.ResultMenu.menu_CurRankLabelAnim.Stop();
					guiManager.ResultMenu.menu_CurRankLabelAnim.Play();
				}
				else if(curRankCheck == 0.6f)
				{
					curRankCheck = 0.9f;
					
					resultRank = 2;
					guiManager.ResultMenu.menu_CurRankLabel.text = "A";
					guiManager.ResultMenu.menu_CurRankLabelAnim.Stop();
					guiManager.ResultMenu.menu_CurRankLabelAnim.Play();
				}
				else if(curRankCheck == 0.9f)
				{
					// 200 is above any slider value, so no further grade checks fire after S.
					curRankCheck = 200f;
					
					resultRank = 3;	
					guiManager.ResultMenu.menu_CurRankLabel.text = "S";
					guiManager.ResultMenu.menu_CurRankLabelAnim.Stop();
					guiManager.ResultMenu.menu_CurRankLabelAnim.Play();
				}
				
				// Arcade earns 1 hard currency only on reaching S; other modes earn 1 at each
				// grade, so B, A and S give 1, 2 and 3 in total, which the "+resultRank" label
				// shows.
				if(curOrderType == 0)
				{
					if(resultRank == 3)
					{
						guiManager.ResultMenu.menu_RankRewardLabel.text = "+1";
						guiManager.ResultMenu.menu_RankRewardLabelAnim.Stop();
						guiManager.ResultMenu.menu_RankRewardLabelAnim.Play();
						UpdateHardCurrency(1, true);
					}
				}
				else
				{
					guiManager.ResultMenu.menu_RankRewardLabel.text = "+" + resultRank;
					guiManager.ResultMenu.menu_RankRewardLabelAnim.Stop();
					guiManager.ResultMenu.menu_RankRewardLabelAnim.Play();
					UpdateHardCurrency(1, true);
				}
			}
			
		    yield return null;
		}
		
		
		// The label is corrected to the exact final value, and a distance record is saved once if
		// any frame beat savedRecord.
		if(isRankDis)
		{
			guiManager.ResultMenu.menu_RankTypeLabel.text = num + "m";
			if(isNewRecord)
				SaveDisRecord(num);
		}
		else
			guiManager.ResultMenu.menu_RankTypeLabel.text = "x" + collectedFood;
	}

	/// <summary>
	/// Flags a new record when the animated distance exceeds savedRecord; GetResultRank stops
	/// calling it once flagged.
	/// </summary>
	public void CheckRecord(int temp)
	{
		if(temp > savedRecord)
		{
			guiManager.ResultMenu.menu_NewRecordLabel.SetActive(true);
			isNewRecord = true;
		}
	}
	
	/// <summary>
	/// Writes the record to memory and to the PlayerPrefs key "RecipeRecord{food}_{mode}", matching
	/// the Database lookup in GetOrderDetail.
	/// </summary>
	public void SaveDisRecord(int t_Record)
	{
		Database.Instance.recipeRecord[curFoodIndex].record[curOrderType] = t_Record;
		
		PlayerPrefs.SetInt("RecipeRecord"+curFoodIndex+"_"+curOrderType, t_Record);
	}
	
	/// <summary>
	/// Shows the rank icon for the final grade 0 to 3.
	/// </summary>
	public void ShowResultRank()
	{
		guiManager.ResultMenu.menu_RankIcon.spriteName = "ResultMenu_Rank_" + resultRank;
		guiManager.ResultMenu.menu_RankIcon.gameObject.SetActive(true);	
	}



	// Check if unlock new orderType
	public IEnumerator CheckRecipeUnlockInfo()
	{
		// A quest finished with an S rank unlocks the next mode for this recipe; otherwise the
		// chain moves to the challenge check.
		if(isQuestOrder && resultRank == 3)
		{
			// curOrderType itself advances, so code reading it later sees the unlocked mode until
			// the next GetOrderDetail.
			curOrderType += 1;
			
			Database.Instance.recipeFinishedInfo[curFoodIndex] = curOrderType;
			
			PlayerPrefs.SetInt("RecipeFinishedInfo"+curFoodIndex, curOrderType);
			
			guiManager.ResultMenu.menu_ModeUnlockModeLabel.key = "OrderType_" + curOrderType;
			guiManager.ResultMenu.menu_ModeUnlockFoodNameLabel.key = "FoodName_" + curFoodIndex;
			guiManager.ResultMenu.menu_ModeUnlockFoodIcon.spriteName = "FoodIcon_" + curFoodIndex;
			guiManager.ResultMenu.menu_ModeUnlockFoodIcon.MakePixelPerfect();
			
			yield return new WaitForSeconds(0.3f);
			
			guiManager.ResultMenu.trigger_ModeUnlockMenu.SendMessage("OnClick");
			AudioManager.Instance.Play("Cheers");
			
			// The order manager is told which recipe and mode were just unlocked.
			orderManager.GetNewUnlockedInfo(true, curFoodIndex, curOrderType);
		}
		else
			StartCoroutine(CheckChallengeCoroutine());
	}
	
	
	
	/// <summary>
	/// Resumes the result chain at the challenge check.
	/// </summary>
	public void CheckChallenge()
	{
		StartCoroutine(CheckChallengeCoroutine());
	}	
	
	//Check Challenge Result
	public IEnumerator CheckChallengeCoroutine()
	{
		// Hides the rank stamp before any follow-up menu appears.
		guiManager.ResultMenu.menu_RankStamp.SetActive(false);
		
		// A successful challenge opens its menu; otherwise the chain goes straight to the
		// road-trap check.
		if(challengeManager.isSuccess)
		{
			challengeManager.UpdateResultCollectedLabel();
			
			yield return new WaitForSeconds(0.3f);
			guiManager.ResultMenu.trigger_ChallengeSuccessMenu.SendMessage("OnClick");
			
			AudioManager.Instance.Play("Cheers");
		}
		else
			StartCoroutine(CheckDynamicRoadTrapUnlockCoroutine());
	}
	
	/// <summary>
	/// Grants ChallengeReward hard currency and continues the chain at the road-trap check.
	/// </summary>
	public void CheckDynamicRoadTrapUnlock()
	{
		UpdateHardCurrency(ChallengeReward, true);
		
		StartCoroutine(CheckDynamicRoadTrapUnlockCoroutine());
	}
	
	/// <summary>
	/// Each S rank unlocks one more dynamic road trap, up to 14. Otherwise the chain moves to the
	/// rate prompt.
	/// </summary>
	public IEnumerator CheckDynamicRoadTrapUnlockCoroutine()
	{
		// Saved in both the Database and PlayerPrefs so the unlock count survives restarts.
		if((resultRank == 3) && (Database.Instance.dynamicRoadTrapInfo < 14))
		{
			Database.Instance.dynamicRoadTrapInfo += 1;
			PlayerPrefs.SetInt("DynamicRoadTrapInfo", Database.Instance.dynamicRoadTrapInfo);

			guiManager.HUD.dRoadTrapUnlockIcon.spriteName = "DynamicRoadTrap_" + Database.Instance.dynamicRoadTrapInfo;

			guiManager.HUD.dRoadTrapUnlockIcon.MakePixelPerfect();
			
			yield return new WaitForSeconds(0.3f);
			
			guiManager.HUD.trigger_dRadTrapUnlockMenu.SendMessage("OnClick");
			AudioManager.Instance.Play("Cheers");
		
			//Add fun into game
			if(Database.Instance.rankIngredientsRequest < 35)
				Database.Instance.UpdateRankIngredientsRequest();
			// Each difficulty step runs only while its bound is not yet reached:
			// rankIngredientsRequest below 35, timeCostPerUnit above 0.11, and the Database
			// dynamicObjRate above 3.
			if(Database.Instance.timeCostPerUnit > 0.11f)
				Database.Instance.UpdateTimeCostPerUnit();
			if(Database.Instance.dynamicObjRate > 3)
				Database.Instance.UpdateDynamicObjRate();
		}
		else
			StartCoroutine(CheckRateGameMenuCoroutin());
	}
	
	/// <summary>
	/// Resumes the result chain at the rate-prompt check.
	/// </summary>
	public void CheckRateGameMenu()
	{
		StartCoroutine(CheckRateGameMenuCoroutin());
	}
	
	/// <summary>
	/// Shows the rate prompt on every fifth pass (5, 10, 15 ...) unless the player declined;
	/// otherwise it continues to the result buttons.
	/// </summary>
	public IEnumerator CheckRateGameMenuCoroutin()
	{
		rateGameIndex += 1;
		
		if((Database.Instance.neverRateGame == 0) && (rateGameIndex%5 == 0))
		{
			yield return new WaitForSeconds(0.3f);
			guiManager.ResultMenu.trigger_RateGameMenu.SendMessage("OnClick");
		}
		else
			StartCoroutine(ShowResultButtonCoroutine());
	}
	
	//Result System	
	public void ShowResultButton()
	{
		// Resumes the result chain at its last step.
		StartCoroutine(ShowResultButtonCoroutine());
	
	}
	
	/// <summary>
	/// Final chain step: after 0.3 s it opens the result buttons and plays the menu sound.
	/// </summary>
	public IEnumerator ShowResultButtonCoroutine()
	{
		yield return new WaitForSeconds(0.3f);
		guiManager.ResultMenu.trigger_ResultMenuButton.SendMessage("OnClick");
		AudioManager.Instance.Play("ResultMenuOpen");
		
		// Forces a collection once the result chain is finished.
		System.GC.Collect();
	}



	//Shop Things
	public bool CheckSoftCurrency(float price)
	{
		// Affordability test for soft currency; equal amounts count as affordable.
		return (Database.Instance.softCurrency >= price);
	}
	
	/// <summary>
	/// Applies price as a change through Database.SaveSoftCurrency, refreshes the coin label, and
	/// rechecks the shop badges of the char, property, PUs and recipe managers.
	/// </summary>
	public void UpdateSoftCurrency(float price, bool isPlaySFX)
	{
		Database.Instance.SaveSoftCurrency(price);
			
		guiManager.HUD.hud_CoinLabel.text = Database.Instance.softCurrency + string.Empty;
		
		if(isPlaySFX)
			AudioManager.Instance.Play("TakeCoins");
		
		charManager.CheckNotification();
		propertyManager.CheckNotification();
		pusManager.CheckNotification();
		recipeManager.CheckNotification();
	}
	
	
	/// <summary>
	/// Affordability test for hard currency; CheckReviveMenu uses it for the revive cost.
	/// </summary>
	public bool CheckHardCurrency(int price)
	{
		return (Database.Instance.hardCurrency >= price);
	}
	
	/// <summary>
	/// Applies a signed change (Revive passes a negative price) and refreshes the gold label, char
	/// badges, booster buttons and the order-refresh button.
	/// </summary>
	public void UpdateHardCurrency(int price, bool isPlaySFX)
	{
		Database.Instance.SaveHardCurrency(price);

		guiManager.HUD.hud_GoldLabel.text = Database.Instance.hardCurrency.ToString();
		
		if(isPlaySFX)
			AudioManager.Instance.Play("TakeCoins");
		
		charManager.CheckNotification();
		startBoosterManager.CheckButtonStatus();
		orderManager.CheckOrderMenuRefreshButtonStatus();
	}



	// Setting Things
	public void ResetData()
	{
		// Clears saved data, then reloads the Route_1 scene so every manager starts again from it.
		Database.Instance.ResetData();
		
		UnityEngine.SceneManagement.SceneManager.LoadScene("Route_1");
	}
	
	/// <summary>
	/// Application.Quit has no effect in the Unity editor.
	/// </summary>
	public void QuitGame()
	{
		Application.Quit();
	}


	// InApp Things
	public void PurchaseIAP(string itemID)
	{
		// The waiting mask stays up until the purchase callback, PurchaseCanceled or
		// ShowWarning_IAP hides it.
		guiManager.IAP.menu_IapWaittingMask.SetActive(true);
		
		iapManager.SendMessage("PurchaseIAP", itemID);
	}	
	
	public void PurchaseCanceled()
	{
		guiManager.IAP.menu_IapWaittingMask.SetActive(false);
	}
	
	// CallBack of IAP
	public void PurchaseIAPCallBack(string itemID)
	{
		// Maps each known product ID to a soft- or hard-currency grant; the analytics message is
		// sent afterwards for any ID, including unknown ones.
		switch(itemID)
		{
			case "IapCoinPack0.99": 
				StartCoroutine(IAPSoftCurrencyCallBack(10000));
				break;

			case "IapCoinPack4.99":
				StartCoroutine(IAPSoftCurrencyCallBack(75000));
				break;

			case "IapGoldPack0.99":
				StartCoroutine(IAPHardCurrencyCallBack(1000));
				break;
				
			case "IapGoldPack4.99":
				StartCoroutine(IAPHardCurrencyCallBack(7500));
				break;

		default : print("something is wrong");
                 break;				
		}
		
		iapManager.SendMessage("SendIAPAnalyticsData", itemID);
	}
	
	
	/// <summary>
	/// Hides the mask, credits the coins, re-enables the notification, then 0.1 s later appends the
	/// amount to the label text.
	/// </summary>
	public IEnumerator IAPSoftCurrencyCallBack(float amount)
	{
			guiManager.IAP.menu_IapWaittingMask.SetActive(false);
			
			UpdateSoftCurrency(amount, true);
			
			guiManager.HUD.notificationDesLabelKey.key = "Notification_GetCoin";
			
			// Toggling off and on re-enables the notification even if one is already showing.
			guiManager.HUD.notificationObj.SetActive(false);
			guiManager.HUD.notificationObj.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			
			guiManager.HUD.notificationDesLabel.text = guiManager.HUD.notificationDesLabel.text + " " + amount;			
	}	
	
	/// <summary>
	/// Same sequence as the coin callback, but for hard currency with the gold notification key.
	/// </summary>
	public IEnumerator IAPHardCurrencyCallBack(int amount)
	{
			guiManager.IAP.menu_IapWaittingMask.SetActive(false);

			UpdateHardCurrency(amount, true);
			
			guiManager.HUD.notificationDesLabelKey.key = "Notification_GetGold";
			
			guiManager.HUD.notificationObj.SetActive(false);
			guiManager.HUD.notificationObj.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);
			
			guiManager.HUD.notificationDesLabel.text = guiManager.HUD.notificationDesLabel.text + " " + amount;						
	}
	
	
	
	// Ads Things
	public void Get_Interstitial()
	{
		// Requests an interstitial from the ads manager.
		adsManager.Get_Interstitial();
	}
	
	/// <summary>
	/// Counts calls and shows an ad only on even counts, so every second return to the menu after
	/// the first shows one.
	/// </summary>
	public void Show_Interstitial()
	{
		interAdCap += 1;
		
		if(interAdCap%2 == 0)
			adsManager.Show_Interstitial();
	}

	/// <summary>
	/// Requests a rewarded video; called on each menu visit and at run start.
	/// </summary>
	public void Get_RewardedVideo()
	{
		adsManager.Get_RewardedVideo();
	}

	/// <summary>
	/// The string is passed unchanged to the ads manager.
	/// </summary>
	public void Show_RewardedVideo(string str)
	{
		adsManager.Show_RewardedVideo(str);
	}


	//Launch Things
	public void GetWeddingRush()
	{
		Application.OpenURL(url_WeddingRush);	
	}
	
	public void GetPixelCraze()
	{
		Application.OpenURL(url_PixelCraze);	
	}

	public void SendMailToUs()
	{
		Application.OpenURL("mailto:support@studio.example");
	}

	public void GoToMainPage()
	{
		Application.OpenURL("http://studio.example/deliverybear");
	}
	
	
	public void RateGame()
	{
		Application.OpenURL(rateUrl);
	}
	
	/// <summary>
	/// Stored as 1 in the Database and PlayerPrefs, which turns off the every-fifth-result rate
	/// prompt.
	/// </summary>
	public void NeverRateGame()
	{
		Database.Instance.neverRateGame = 1;
		PlayerPrefs.SetInt("NeverRateGame", 1);
	}
	
	/// <summary>
	/// Each share button passes a fixed share type to OpenShareMenu.
	/// </summary>
	public void Share_Char()
	{
		OpenShareMenu("CharColor");
	}
	
	public void Share_Property()
	{
		OpenShareMenu("Property");
	}
	
	public void Share_Result()
	{
		OpenShareMenu("Result");
	}
	
	/// <summary>
	/// The share request is sent by name to the ShareSDKManagerFang object found in Awake.
	/// </summary>
	public void OpenShareMenu(string shareType)
	{
		shareSDKManagerFang.SendMessage("OpenShareMenu", shareType);
	}
	
	/// <summary>
	/// Only "Successed" and "Failed" set a message key; for any other string the previous key
	/// stays, yet the notification is still shown.
	/// </summary>
	public void ShowShareNotification(string shareResult)
	{
		switch(shareResult) 
		{
		case "Successed" :
			guiManager.HUD.notificationDesLabelKey.key = "Notification_Share_Successed";
			break;
			
		case "Failed" :
			guiManager.HUD.notificationDesLabelKey.key = "Notification_Share_Failed";
			break;
		
		default : 
			print("Something is wrong");
			break;
		}

		guiManager.HUD.notificationObj.SetActive(false);
		guiManager.HUD.notificationObj.SetActive(true);
	}
		
		
	public void ShowWarning_RewardVideo()
	{
		guiManager.Warning.trigger_RewardVideo.SendMessage("OnClick");
	}
	
	/// <summary>
	/// Hides the purchase waiting mask before opening the IAP warning.
	/// </summary>
	public void ShowWarning_IAP()
	{
		guiManager.IAP.menu_IapWaittingMask.SetActive(false);
		
		guiManager.Warning.trigger_IAP.SendMessage("OnClick");
	}



	/// <summary>
	/// Moves the player to the spawn point when a PlayerCtrl instance exists.
	/// </summary>
	public void SetNewCharPos()
	{
		if(PlayerCtrl.Instance)
			PlayerCtrl.Instance.transform.position = spawnPointTrans.position;
	}
	

	
	
	// StartUp Things
	public void CheckStartUpFlow()
	{
		// Startup runs the refund check first; CheckOldData continues to the tutorials, either
		// directly or through GetRefund.
		CheckOldData();
	}
	
	public void CheckOldData()
	{
		// Keys are deleted as they are read, so the refund is worked out only once: 5000 when
		// PropertyInfoArr2 is 1, plus 10000 when PropertyInfoArr3 is 1, 15000 at most.
		if(PlayerPrefs.HasKey("PropertyInfoArr1"))
		{
			PlayerPrefs.DeleteKey("PropertyInfoArr1");
			
			if(PlayerPrefs.HasKey("PropertyInfoArr2"))
			{
				if(PlayerPrefs.GetInt("PropertyInfoArr2") == 1)
					oldVersionDataRefund = 5000;
				
				PlayerPrefs.DeleteKey("PropertyInfoArr2");			
			}
			
			if(PlayerPrefs.HasKey("PropertyInfoArr3"))
			{
				if(PlayerPrefs.GetInt("PropertyInfoArr3") == 1)
					oldVersionDataRefund += 10000;
				
				PlayerPrefs.DeleteKey("PropertyInfoArr3");			
			}
		}
		
		// A non-zero refund opens its menu and the tutorials wait for GetRefund; otherwise they
		// run now.
		if(oldVersionDataRefund != 0)
		{
			guiManager.MainMenu.menu_RefundNum.text = "+" + oldVersionDataRefund;
			
			guiManager.MainMenu.trigger_Refund.SendMessage("OnClick");
		}
		else
			CheckTutorial();
	}
	
	/// <summary>
	/// Credits the refund with sound and continues the startup flow.
	/// </summary>
	public void GetRefund()
	{
		UpdateSoftCurrency(oldVersionDataRefund, true);
						
		CheckTutorial();
	}

	//Tutorial Things
	public void TutorWelcomeDone()
	{
		// Each Tutor...Done method stores its flag in the Database and PlayerPrefs so the tutorial
		// is not shown again.
		Database.Instance.tutorWelcome = 1;
		
		PlayerPrefs.SetInt("TutorWelcome", 1);
	}
	
	/// <summary>
	/// Only the PlayerPrefs key is written; CheckTutorial tests for its presence.
	/// </summary>
	public void TutorNewVersionDone()
	{
		PlayerPrefs.SetInt("NewVersion_VR", 1);
	}
	
	public void TutorOrderMenuDone()
	{
		Database.Instance.tutorOrderMenu = 1;
		
		PlayerPrefs.SetInt("TutorOrderMenu", 1);
	}
	
	public void TutorBoosterMenuDone()
	{
		Database.Instance.tutorBoosterMenu = 1;
		
		PlayerPrefs.SetInt("TutorBoosterMenu", 1);
	}
	
	/// <summary>
	/// Tutorials shown during a run end by resuming the game that TutorShowGameMode or the tutor
	/// triggers paused.
	/// </summary>
	public void TutorControlDone()
	{
		Database.Instance.tutorControl = 1;

		PlayerPrefs.SetInt("TutorControl", 1);
		
		ResumeGame();
	}
	
	public void TutorHUDDone()
	{
		Database.Instance.tutorIGHUD = 1;
		
		PlayerPrefs.SetInt("TutorIGHUD", 1);
		
		ResumeGame();
	}
	
	/// <summary>
	/// Also re-enables the start-up speed button tween that CheckTutorial turned off.
	/// </summary>
	public void TutorRushDone()
	{
		Database.Instance.tutorRush = 1;
		
		PlayerPrefs.SetInt("TutorRush", 1);
		
		ResumeGame();

		guiManager.HUD.startupSpeedButtonTween.enabled = true;
	}
			
	/// <summary>
	/// Hides the triggers of finished in-game tutorials and keeps the speed button tween off until
	/// the rush tutorial is done. It then shows the welcome tutorial to new players, or the
	/// new-version notice to returning players who have not seen it.
	/// </summary>
	public void CheckTutorial()
	{
		if(Database.Instance.tutorIGHUD == 1)
			guiManager.TutorMenu.trigger_IGHUD.SetActive(false);

		if(Database.Instance.tutorControl == 1)
		{
			guiManager.TutorMenu.trigger_ControlLR.SetActive(false);
			guiManager.TutorMenu.trigger_ControlUD.SetActive(false);
		}
		
		if(Database.Instance.tutorRush == 1)
			guiManager.TutorMenu.trigger_Rush.SetActive(false);
		else
			guiManager.HUD.startupSpeedButtonTween.enabled = false;
			
		// New players get the welcome and are marked as having seen the version notice, so they
		// never get both.
		if(Database.Instance.tutorWelcome == 0)
		{
			StartCoroutine(ShowWelcomeTutor());
			
			//Skip New Version
			TutorNewVersionDone();
		}
		else if(!PlayerPrefs.HasKey("NewVersion_VR"))
			StartCoroutine(ShowNewVersionNotice());
	}
	
	/// <summary>
	/// Opens the welcome tutorial after 0.2 s with a pick-up voice.
	/// </summary>
	public IEnumerator ShowWelcomeTutor()
	{
		yield return new WaitForSeconds(0.2f);
		
		guiManager.TutorMenu.trigger_Welcome.SendMessage("OnClick");
				
		AudioManager.Instance.Play("PhonePickUp_6");
	}
	
	/// <summary>
	/// Opens the new-version screen after 0.2 s with a pick-up voice.
	/// </summary>
	public IEnumerator ShowNewVersionNotice()
	{
		yield return new WaitForSeconds(0.2f);
		
		guiManager.MainMenu.trigger_NewVersionScreen.SendMessage("OnClick");
				
		AudioManager.Instance.Play("PhonePickUp_6");
	}
	
	/// <summary>
	/// Marks the first-time tutorial for the current mode as seen, mode 0 only logging, then pauses
	/// the run while it is shown.
	/// </summary>
	public void TutorShowGameMode()
	{
		switch(curOrderType) 
		{
		case 1 :
			Database.Instance.tutorMarathon = 1;
		
			PlayerPrefs.SetInt("TutorMarathon", 1);
			break;
		
		case 2 :
			Database.Instance.tutorEndless = 1;
		
			PlayerPrefs.SetInt("TutorEndless", 1);
			break;
		
		case 3 :
			Database.Instance.tutorYOLO = 1;
		
			PlayerPrefs.SetInt("TutorYOLO", 1);
			break;
		
		case 4 :
			Database.Instance.tutorCrazy = 1;
		
			PlayerPrefs.SetInt("TutorCrazy", 1);
			break;
		
		default: Debug.Log("Someting is wrong in TutorShowGameMode()");
                 break;
		}
		
		AudioManager.Instance.Play("PhonePickUp_6");
		// Pausing sets Time.timeScale to 0; the tutorial's end handler is expected to call
		// ResumeGame.
		PauseGame();
	}


	//Language Things
	public void InitializeLanguage()
	{
		// Any stored value other than "Chinese" selects the English buttons.
		var tempLan = PlayerPrefs.GetString("Language");
		SetLanguageButtons(tempLan);
	}
	
	/// <summary>
	/// Flips between Chinese and English; any language other than Chinese switches to Chinese.
	/// </summary>
	public void SwitchLanguage()
	{
		string tempCurLangague = Localization.language;
		
		if(tempCurLangague == "Chinese")
			tempCurLangague = "English";
		else
			tempCurLangague = "Chinese";
	
		SetLanguageButtons(tempCurLangague);
		
		// The buttons are switched before Localization.language changes, then the choice is stored
		// and the menus whose text is built in code refresh.
		Localization.language = tempCurLangague;
		
        PlayerPrefs.SetString("Language", tempCurLangague);
		
		propertyManager.UpdateLanguage();
		orderManager.UpdateLanguage();
		
		foreach(var item in pusManager.pusMenuItemArr)
			item.UpdateLanguage();
		
		foreach(var item in recipeManager.recipeMenuItem)
			item.UpdateLanguage();
	}

	/// <summary>
	/// Turns on either the Chinese or the English version of each setting and more-games widget and
	/// turns off the other.
	/// </summary>
	public void SetLanguageButtons(string curLanguage)
	{
		bool isInChinese;
	
		if(curLanguage == "Chinese")
			isInChinese = true;
		else
			isInChinese = false;
		
		guiManager.SettingMenu.mainMenu_CN.SetActive(isInChinese);
		guiManager.SettingMenu.mainMenu_EN.SetActive(!isInChinese);
		
		
		guiManager.SettingMenu.moreGames_TitleCN.SetActive(isInChinese);
		guiManager.SettingMenu.moreGames_TitleEN.SetActive(!isInChinese);
		
		guiManager.SettingMenu.moreGames_WRCN.SetActive(isInChinese);
		guiManager.SettingMenu.moreGames_WREN.SetActive(!isInChinese);
		
		guiManager.SettingMenu.moreGames_PCCN.SetActive(isInChinese);
		guiManager.SettingMenu.moreGames_PCEN.SetActive(!isInChinese);
	}

	/// <summary>
	/// Lowers the static rate by one per call toward the Database value: with a target of 4, calls
	/// move it 6 → 5 → 4 and then leave it.
	/// </summary>
	public void UpdateDynamicObjRate()
	{
		if(dynamicObjRate > Database.Instance.dynamicObjRate)
			dynamicObjRate -= 1;
	}

	/// <summary>
	/// Converts food back into ingredients and adds loose ones, truncated: request 4, 3 foods and 2
	/// ingredients give 14.
	/// </summary>
	public int GetTotalCollectIngredient()
	{
		return (int)(curIngredientRequest*collectedFood + collectedIngredient);
	}
	
	#endregion
}
