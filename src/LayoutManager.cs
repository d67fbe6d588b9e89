/*
 * Adapts one scene's cameras and NGUI menus to the device's orientation and to a VR mode that
 * splits the screen between two cameras. Awake caches the camera transforms and measures the
 * screen's aspect ratio, and Start reads the saved VR setting and builds the first layout. After
 * that, Update polls the device orientation each frame. A change of orientation, or a call to
 * SwitchVR, runs UpdateLayout, which sets the cameras and then every menu. The layout choices rest
 * on two flags: isLandscape, and isVrOn, which only takes visible effect in landscape.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LayoutManager : MonoBehaviour {

	/// <summary>
	/// Starts false, so the first UpdateLayout always builds the portrait layout; Update flips it
	/// once the device reports a landscape orientation.
	/// </summary>
	private bool isLandscape = false;

	public DayManager dayManager;
	/// <summary>
	/// Looked up by scene path in Awake rather than assigned in the inspector.
	/// </summary>
	private ADsManager adsManager;

	private bool isVrOn = false;
	public MainCamera mainCam;
	/// <summary>
	/// Awake and the 3D-offset code index the first two entries, and Set_HUD reads index 2, so at
	/// least three cameras must be assigned here.
	/// </summary>
	public Camera[] camArr_Main;
	/// <summary>
	/// The right-eye camera objects, indexed in pairs with camArr_Main; only active in landscape
	/// VR.
	/// </summary>
	public GameObject[] camArr_Right;
	/// <summary>
	/// Cached transforms of camArr_Main[0..1] and camArr_Right[0..1], filled in Awake; each pair is
	/// offset in opposite directions for the stereo effect.
	/// </summary>
	private Transform[] camTransArr_L;
	private Transform[] camTransArr_R;
	public UIPlayTween trigger_VrFlash;

	public GameObject rotateScreenWarningMenu;
	public Transform uiScaleTrans;
	public Transform orderMenuScaleTrans;
	public Transform resultMenuScaleTrans;

	public GameObject om_VROn;
	public GameObject om_VROff;
	public UILocalize om_LightDes;
	public GameObject trigger_3dAdjust;

	public UISlider vrAmountSlider;
	/// <summary>
	/// Slider value 0..1 maps linearly onto these ranges: sideways offset 0 to 0.2 units and yaw 0
	/// to 3 degrees per eye.
	/// </summary>
	private float vrAmountPos_Min = 0f;
	private float vrAmountPos_Max = 0.2f;
	private float vrAmountRot_Min = 0f;
	private float vrAmountRot_Max = 3f;

	public Transform optionButtonPosFix;
	public Transform phoneButtonPosFix;
	public UISprite[] buttonsArr;	
	public UIGrid buttonGrid;
	public UIGrid moreGamesButtonGrid;

	public Transform bm_PosFix;
	public UIGrid bm_Grid;
	public GameObject bm_CloseButton;
	public UIKeyNavigation bm_CloseButton_KeyNav;
	public GameObject[] bm_Buttons;
	public UIKeyNavigation[] bm_ButtonsKeyNav;

	public Transform rm_PosFix;
	public UIGrid rm_Grid;
	public GameObject rm_CloseButton;
	public UIKeyNavigation rm_CloseButton_KeyNav;
	public GameObject[] rm_Buttons;
	public UIKeyNavigation[] rm_ButtonsKeyNav;

	public GameObject phoneGroup;
	public GameObject crackedLandscapeGroup;
	public GameObject rebootingLandscapeGroup;
	public GameObject ordersPortraitGroup;
	public GameObject ordersLandscapeGroup;
	public Transform orderMenuButtonsTrans;
	public GameObject boostersPortraitGroup;
	public GameObject boostersLandscapeGroup;
	public Transform boosterMenuButtonsTrans;

	public Transform pauseButtonPosFix;

	public Transform hudFoodIconTrans;
	/// <summary>
	/// Static, so other classes can read the latest on-screen point of the HUD food icon; it is
	/// written in Set_HUD, half a second after each layout change.
	/// </summary>
	[System.NonSerialized] public static Vector3 foodCollectPos;

	public UIWidget timeAnchor_Top;
	public UIWidget timeAnchor_TopLeft;

	public UISprite resultBgSprite;
	public UIGrid resultItemGrid;

	/// <summary>
	/// Bucket chosen once in Awake; the booster and recipe menus pick grid sizes from it in
	/// landscape.
	/// </summary>
	private ScreenRatio screenRatio;

	/// <summary>
	/// Needs camArr_Main and camArr_Right to have at least two entries each, or the caching loop
	/// throws.
	/// </summary>
	public virtual void Awake(){		
		adsManager = (ADsManager)GameObject.Find("ManagersGroup/ADsManager").GetComponent(typeof(ADsManager));

		camTransArr_L = new Transform[2];
		camTransArr_R = new Transform[2];
		for(int i = 0; i < 2; i++){
			camTransArr_L[i] = camArr_Main[i].transform;
			camTransArr_R[i] = camArr_Right[i].transform;
		}

		// Only the slider is restored here; the camera offsets are applied later by
		// SetCameras3DAmount from the same Database value.
		vrAmountSlider.value = Database.Instance.vrAmount;

		GetScreenRatio();
	}

	/// <summary>
	/// Divides the long side by the short side, so the result does not depend on orientation, then
	/// rounds it to two decimals before choosing a bucket. Examples: 2048x1536 gives 1.333, which
	/// rounds to 1.33 and maps to iPad; 960x640 gives 1.5, which maps to iPhone4; 1920x1080 gives
	/// 1.78, which maps to Normal.
	/// </summary>
	public virtual void GetScreenRatio(){
		var t1 = Screen.width;
		var t2 = Screen.height;
		float ratio= 0;
		if (t1 > t2) {
			ratio = (float)t1 / (float)t2;
		} else {
			ratio = (float)t2 / (float)t1;
		}		
		ratio = Mathf.Round (ratio * 100) / 100;
		if (ratio <= 1.33f) {
			screenRatio = ScreenRatio.iPad;
		} else if (ratio <= 1.5f) {
			screenRatio = ScreenRatio.iPhone4;
		} else {
			screenRatio = ScreenRatio.Normal;
		}
	}

	public virtual void Start(){
		// Any stored value other than 1 leaves VR off.
		if (Database.Instance.vrSetting == 1) {
			isVrOn = true;
		}

		// FaceUp and FaceDown count as portrait here. CheckScreenRotate ignores those two states,
		// so the layout keeps whatever it last had.
		if (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown
			|| Input.deviceOrientation == DeviceOrientation.FaceUp || Input.deviceOrientation == DeviceOrientation.FaceDown) {
			isLandscape = false;
		}

		UpdateLayout ();
	}

	/// <summary>
	/// Saves before relayout, so the stored setting matches what is shown. The 3D-adjust trigger is
	/// clicked only when VR turns on.
	/// </summary>
	public virtual void SwitchVR(){
		isVrOn = !isVrOn;
		SaveVrSwitch ();
		UpdateLayout ();
		trigger_VrFlash.SendMessage ("OnClick");

		if (isVrOn) {
			trigger_3dAdjust.SendMessage ("OnClick");
		}
	}

	/// <summary>
	/// Writes to both the in-memory Database and PlayerPrefs under "VRSetting" as 1 or 0, the same
	/// value Start reads back.
	/// </summary>
	public virtual void SaveVrSwitch(){
		int vrSet = 0;
		if (isVrOn) {
			vrSet = 1;
		}
		Database.Instance.vrSetting = vrSet;
		PlayerPrefs.SetInt ("VRSetting", vrSet);
	}

	/// <summary>
	/// Applies the live slider value without saving it. Example: slider 0.5 gives offset 0.1 and
	/// yaw 1.5, so the left cameras sit at x = -0.1 with yaw +1.5 and the right ones at x = +0.1
	/// with yaw -1.5. A relayout before SaveVRAmount reapplies the stored Database value instead.
	/// </summary>
	public virtual void ChangeVRAmount(){
		float amountPos = Mathf.Lerp (vrAmountPos_Min, vrAmountPos_Max, vrAmountSlider.value);
		float amountRot = Mathf.Lerp (vrAmountRot_Min, vrAmountRot_Max, vrAmountSlider.value);

		for (int i = 0; i < 2; i++) {
			float t = -amountPos;
			camTransArr_L [i].localPosition = new Vector3 (t, camTransArr_L [i].localPosition.y, camTransArr_L [i].localPosition.z);
			t = amountPos;
			camTransArr_R [i].localPosition = new Vector3 (t, camTransArr_R [i].localPosition.y, camTransArr_R [i].localPosition.z);

			camTransArr_L [i].localEulerAngles = new Vector3 (0f, amountRot, 0f);
			camTransArr_R [i].localEulerAngles = new Vector3 (0f, -amountRot, 0f);
		}
	}

	/// <summary>
	/// Persists the slider under "VRAmount"; this is the value SetCameras3DAmount uses on later
	/// relayouts.
	/// </summary>
	public virtual void SaveVRAmount(){
		Database.Instance.vrAmount = vrAmountSlider.value;
		PlayerPrefs.SetFloat ("VRAmount", Database.Instance.vrAmount);
	}

	public virtual void Update () {
		CheckScreenRotate ();
	}

	/// <summary>
	/// Relayouts only on an actual change between portrait and landscape. Unknown, FaceUp and
	/// FaceDown match neither branch, so isLandscape keeps its last value.
	/// </summary>
	public virtual void CheckScreenRotate(){
		if (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
			if (isLandscape == true) {
				isLandscape = !isLandscape;
				UpdateLayout ();
			}
		} else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			if (isLandscape == false) {
				isLandscape = !isLandscape;
				UpdateLayout ();
			}
		}
	}

	/// <summary>
	/// Cameras are set before menus, and the ads and shadow managers are told the raw VR flag even
	/// in portrait, where the cameras show no split.
	/// </summary>
	public virtual void UpdateLayout(){
		SetCameras ();
		SetMenu ();
		adsManager.SetADsVrMode (isVrOn);
		dayManager.InitShadow (isVrOn);
	}

	/// <summary>
	/// In landscape VR, each main camera draws to the left half of the viewport and the right
	/// cameras are activated. In portrait, VR is ignored for cameras: full-screen viewport, right
	/// cameras off, no stereo offset. The field of view is changed on camArr_Main[0] only, 65 in
	/// landscape and 85 in portrait. mainCam is told to update last, after the new viewport is set.
	/// </summary>
	public virtual void SetCameras(){
		if (isLandscape) {
			if(isVrOn){
				for(int i = 0; i < camArr_Main.Length; i++){				
					camArr_Main[i].rect = new Rect (0f, 0f, 0.5f, 1f);
				}
				SetCameras3DAmount (true);
			}else{
				for(int i = 0; i < camArr_Main.Length; i++){				
					camArr_Main[i].rect = new Rect (0f, 0f, 1f, 1f);
				}
				SetCameras3DAmount (false);
			}

			for(int i = 0; i < camArr_Right.Length; i++){
				camArr_Right[i].SetActive (isVrOn);
			}

			camArr_Main [0].fieldOfView = 65;
		} else {
			for(int i = 0; i < camArr_Main.Length; i++){				
				camArr_Main[i].rect = new Rect (0f, 0f, 1f, 1f);
			}

			for(int i = 0; i < camArr_Right.Length; i++){
				camArr_Right[i].SetActive (false);
			}

			SetCameras3DAmount (false);

			camArr_Main [0].fieldOfView = 85;
		}
		mainCam.UpdateCamePos ();
	}

	/// <summary>
	/// The parameter hides the field of the same name, so callers decide the mode. The off branch
	/// zeroes only the left transforms; the right camera objects are deactivated by SetCameras in
	/// each case where it passes false.
	/// </summary>
	public virtual void SetCameras3DAmount(bool isVrOn){
		if (isVrOn) {
			float amountPos = Mathf.Lerp (vrAmountPos_Min, vrAmountPos_Max, Database.Instance.vrAmount);
			float amountRot = Mathf.Lerp (vrAmountRot_Min, vrAmountRot_Max, Database.Instance.vrAmount);

			for (int i = 0; i < 2; i++) {
				float t = -amountPos;
				camTransArr_L [i].localPosition = new Vector3 (t, camTransArr_L [i].localPosition.y, camTransArr_L [i].localPosition.z);
				t = amountPos;
				camTransArr_R [i].localPosition = new Vector3 (t, camTransArr_R [i].localPosition.y, camTransArr_R [i].localPosition.z);

				camTransArr_L [i].localEulerAngles = new Vector3 (0f, amountRot, 0f);
				camTransArr_R [i].localEulerAngles = new Vector3 (0f, -amountRot, 0f);
			}
		} else {
			for (int i = 0; i < 2; i++) {
				float t = 0f;
				camTransArr_L [i].localPosition = new Vector3 (t, camTransArr_L [i].localPosition.y, camTransArr_L [i].localPosition.z);

				camTransArr_L [i].localEulerAngles = new Vector3 (0f, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// Set_HUD runs as a coroutine because it waits before sampling a camera. If UpdateLayout runs
	/// twice within half a second, both coroutines finish and the later one writes last.
	/// </summary>
	public virtual void SetMenu(){
		Set_UiScaleTrans ();
		Set_OptionMenu ();
		Set_MainMenu ();
		Set_BoosterMenu ();
		Set_RecipeMenu ();
		Set_OrderMenu ();
		StartCoroutine (Set_HUD ());
		Set_Result ();
	}

	/// <summary>
	/// Landscape VR uses unit scale. Landscape without VR enlarges the main UI and shrinks the
	/// order and result menus, and raises the order and booster button rows to y = -390. Portrait
	/// uses 1.3 scale for the main UI.
	/// </summary>
	public virtual void Set_UiScaleTrans(){
		if (isLandscape) {
			if (isVrOn) {
				uiScaleTrans.localScale = new Vector3 (1f, 1f, 1f);
				orderMenuScaleTrans.localScale = new Vector3 (1f, 1f, 1f);
				resultMenuScaleTrans.localScale = new Vector3 (1f, 1f, 1f);
				orderMenuButtonsTrans.localScale = new Vector3(1f, 1f, 1f);
				int yPos = -415;
				orderMenuButtonsTrans.localPosition = new Vector3(orderMenuButtonsTrans.localPosition.x, yPos, orderMenuButtonsTrans.localPosition.z);
				boosterMenuButtonsTrans.localScale = new Vector3(1f, 1f, 1f);
				yPos = -415;
				boosterMenuButtonsTrans.localPosition = new Vector3(boosterMenuButtonsTrans.localPosition.x, yPos, boosterMenuButtonsTrans.localPosition.z);
			} else {
				uiScaleTrans.localScale = new Vector3 (1.1f, 1.1f, 1f);
				orderMenuScaleTrans.localScale = new Vector3 (0.9f, 0.9f, 1f);
				resultMenuScaleTrans.localScale = new Vector3 (0.9f, 0.9f, 1f);
				orderMenuButtonsTrans.localScale = new Vector3(1.1f, 1.1f, 1f);
				int yPos = -390;
				orderMenuButtonsTrans.localPosition = new Vector3(orderMenuButtonsTrans.localPosition.x, yPos, orderMenuButtonsTrans.localPosition.z);
				boosterMenuButtonsTrans.localScale = new Vector3(1.1f, 1.1f, 1f);
				yPos = -390;
				boosterMenuButtonsTrans.localPosition = new Vector3(boosterMenuButtonsTrans.localPosition.x, yPos, boosterMenuButtonsTrans.localPosition.z);
			}
			// The rotate-screen warning shows only in portrait with VR on and is hidden in any
			// landscape layout.
			rotateScreenWarningMenu.SetActive (false);
		} else {
			uiScaleTrans.localScale = new Vector3 (1.3f, 1.3f, 1f);
			orderMenuScaleTrans.localScale = new Vector3 (1f, 1f, 1f);
			resultMenuScaleTrans.localScale = new Vector3 (1f, 1f, 1f);
			orderMenuButtonsTrans.localScale = new Vector3(1f, 1f, 1f);
			int yPos = -415;
			orderMenuButtonsTrans.localPosition = new Vector3(orderMenuButtonsTrans.localPosition.x, yPos, orderMenuButtonsTrans.localPosition.z);
			boosterMenuButtonsTrans.localScale = new Vector3(1f, 1f, 1f);
			yPos = -415;
			boosterMenuButtonsTrans.localPosition = new Vector3(boosterMenuButtonsTrans.localPosition.x, yPos, boosterMenuButtonsTrans.localPosition.z);
			rotateScreenWarningMenu.SetActive (isVrOn);
		}
	}

	/// <summary>
	/// OnLocalize is called after changing the key so the label text is refreshed at once.
	/// </summary>
	public virtual void Set_OptionMenu(){
		if (isVrOn) {
			om_VROn.SetActive (true);
			om_VROff.SetActive (false);
			om_LightDes.key = "LightWarningVR";
			om_LightDes.OnLocalize ();
		} else {
			om_VROn.SetActive (false);
			om_VROff.SetActive (true);
			om_LightDes.key = "LightWarning";
			om_LightDes.OnLocalize ();
		}
	}

	/// <summary>
	/// Landscape without VR widens each button from 125 to 160 and the grid cells from 145 to 195.
	/// Every other combination, landscape VR included, uses the portrait sizes.
	/// </summary>
	public virtual void Set_MainMenu(){
		if (isLandscape && !isVrOn) {
			int yPos = -60;
			optionButtonPosFix.localPosition = new Vector3 (optionButtonPosFix.localPosition.x, yPos, optionButtonPosFix.localPosition.z);
			yPos = -100;
			phoneButtonPosFix.localPosition = new Vector3 (phoneButtonPosFix.localPosition.x, yPos, phoneButtonPosFix.localPosition.z);
			for (int i = 0; i < buttonsArr.Length; i++) {
				buttonsArr [i].width = 160;
			}
			buttonGrid.cellWidth = 195;
			moreGamesButtonGrid.cellWidth = 480;
		} else {
			int yPos = -140;
			optionButtonPosFix.localPosition = new Vector3 (optionButtonPosFix.localPosition.x, yPos, optionButtonPosFix.localPosition.z);
			yPos = -180;
			phoneButtonPosFix.localPosition = new Vector3 (phoneButtonPosFix.localPosition.x, yPos, phoneButtonPosFix.localPosition.z);
			for (int i = 0; i < buttonsArr.Length; i++) {
				buttonsArr [i].width = 125;
			}
			buttonGrid.cellWidth = 145;
			moreGamesButtonGrid.cellWidth = 380;
		}
		// Grids are re-enabled after their cell sizes change so they lay out their children again
		// with the new values.
		buttonGrid.enabled = true;
		moreGamesButtonGrid.enabled = true;
	}

	/// <summary>
	/// Six booster buttons. Landscape without VR lays them in one row of six on non-iPad ratios.
	/// Every other case, iPad landscape included, uses two rows of three.
	/// </summary>
	public virtual void Set_BoosterMenu(){
		if (isLandscape && !isVrOn) {
			if (screenRatio == ScreenRatio.iPad) {
				int yPos = 240;
				bm_PosFix.localPosition = new Vector3 (bm_PosFix.localPosition.x, yPos, bm_PosFix.localPosition.z);
				bm_Grid.maxPerLine = 3;
				bm_Grid.cellWidth = 250;
			} else if(screenRatio == ScreenRatio.iPhone4) {
				int yPos = 0;
				bm_PosFix.localPosition = new Vector3 (bm_PosFix.localPosition.x, yPos, bm_PosFix.localPosition.z);
				bm_Grid.maxPerLine = 6;
				bm_Grid.cellWidth = 215;
			} else {
				int yPos = 0;
				bm_PosFix.localPosition = new Vector3 (bm_PosFix.localPosition.x, yPos, bm_PosFix.localPosition.z);
				bm_Grid.maxPerLine = 6;
				bm_Grid.cellWidth = 225;
			}
		} else {
			int yPos = 240;
			bm_PosFix.localPosition = new Vector3 (bm_PosFix.localPosition.x, yPos, bm_PosFix.localPosition.z);
			bm_Grid.maxPerLine = 3;
			bm_Grid.cellWidth = 235;
		}
		bm_Grid.enabled = true;
			
		Set_BoosterMenuKeyMav();
	}

	/// <summary>
	/// Navigation must match the grid chosen in Set_BoosterMenu, including the iPad exception; the
	/// arrays need six entries. An edge button points to itself on its outer side. Example, 3x2
	/// layout: button 4 goes left to 3, right to 5, up to 1, and down to itself.
	/// </summary>
	public virtual void Set_BoosterMenuKeyMav(){
		if (isLandscape && !isVrOn && screenRatio != ScreenRatio.iPad) {
			bm_CloseButton_KeyNav.onLeft = bm_Buttons [0];
			bm_CloseButton_KeyNav.onRight = bm_Buttons [5];
			bm_CloseButton_KeyNav.onDown = bm_Buttons [2];
			SetBoosterButton (0, 0, 1, 0);
			SetBoosterButton (1, 0, 2, 1);
			SetBoosterButton (2, 1, 3, 2);
			SetBoosterButton (3, 2, 4, 3);
			SetBoosterButton (4, 3, 5, 4);
			SetBoosterButton (5, 4, 5, 5);
		} else {
			bm_CloseButton_KeyNav.onLeft = bm_Buttons [0];
			bm_CloseButton_KeyNav.onRight = bm_Buttons [2];
			bm_CloseButton_KeyNav.onDown = bm_Buttons [1];
			SetBoosterButton (0, 0, 1, 3);
			SetBoosterButton (1, 0, 2, 4);
			SetBoosterButton (2, 1, 2, 5);
			SetBoosterButton (3, 3, 4, 0, 3);
			SetBoosterButton (4, 3, 5, 1, 4);
			SetBoosterButton (5, 4, 5, 2, 5);
		}
	}

	/// <summary>
	/// Variant for the top row: up leads to the close button.
	/// </summary>
	public virtual void SetBoosterButton(int i, int l, int r, int d) {
		bm_ButtonsKeyNav [i].onLeft = bm_Buttons [l];
		bm_ButtonsKeyNav [i].onRight = bm_Buttons [r];
		bm_ButtonsKeyNav [i].onUp = bm_CloseButton;
		bm_ButtonsKeyNav [i].onDown = bm_Buttons [d];
	}

	/// <summary>
	/// Variant for lower rows: up leads to the button above.
	/// </summary>
	public virtual void SetBoosterButton(int i, int l, int r, int u, int d) {
		bm_ButtonsKeyNav [i].onLeft = bm_Buttons [l];
		bm_ButtonsKeyNav [i].onRight = bm_Buttons [r];
		bm_ButtonsKeyNav [i].onUp = bm_Buttons [u];
		bm_ButtonsKeyNav [i].onDown = bm_Buttons [d];
	}

	/// <summary>
	/// Ten recipe buttons: two rows of five in landscape without VR, whatever the ratio, with only
	/// the cell width differing on iPad. Otherwise they use four per line, giving rows 0-3, 4-7 and
	/// 8-9.
	/// </summary>
	public virtual void Set_RecipeMenu(){
		if (isLandscape && !isVrOn) {
			if (screenRatio == ScreenRatio.iPad) {
				int yPos = 180;
				rm_PosFix.localPosition = new Vector3 (rm_PosFix.localPosition.x, yPos, rm_PosFix.localPosition.z);
				rm_Grid.maxPerLine = 5;
				rm_Grid.cellWidth = 215;
			} else {
				int yPos = 180;
				rm_PosFix.localPosition = new Vector3 (rm_PosFix.localPosition.x, yPos, rm_PosFix.localPosition.z);
				rm_Grid.maxPerLine = 5;
				rm_Grid.cellWidth = 240;
			}
		} else {
			int yPos = 400;
			rm_PosFix.localPosition = new Vector3 (rm_PosFix.localPosition.x, yPos, rm_PosFix.localPosition.z);
			rm_Grid.maxPerLine = 4;
			rm_Grid.cellWidth = 175;
		}
		rm_Grid.enabled = true;
			
		Set_RecipeMenuKeyMav();
	}

	/// <summary>
	/// In the four-per-line layout the last row holds only buttons 8 and 9, so buttons 5 to 7 point
	/// down to 9 or to themselves. Buttons 8 and 9 point up to 4 and 5.
	/// </summary>
	public virtual void Set_RecipeMenuKeyMav(){
		if (isLandscape && !isVrOn) {
			rm_CloseButton_KeyNav.onLeft = rm_Buttons [0];
			rm_CloseButton_KeyNav.onRight = rm_Buttons [4];
			rm_CloseButton_KeyNav.onDown = rm_Buttons [2];
			SetRecipeButton (0, 0, 1, 5);
			SetRecipeButton (1, 0, 2, 6);
			SetRecipeButton (2, 1, 3, 7);
			SetRecipeButton (3, 2, 4, 8);
			SetRecipeButton (4, 3, 4, 9);
			SetRecipeButton (5, 5, 6, 0, 5);
			SetRecipeButton (6, 5, 7, 1, 6);
			SetRecipeButton (7, 6, 8, 2, 7);
			SetRecipeButton (8, 7, 9, 3, 8);
			SetRecipeButton (9, 8, 9, 4, 9);
		} else {
			rm_CloseButton_KeyNav.onLeft = rm_Buttons [0];
			rm_CloseButton_KeyNav.onRight = rm_Buttons [3];
			rm_CloseButton_KeyNav.onDown = rm_Buttons [1];
			SetRecipeButton (0, 0, 1, 4);
			SetRecipeButton (1, 0, 2, 5);
			SetRecipeButton (2, 1, 3, 6);
			SetRecipeButton (3, 2, 3, 7);
			SetRecipeButton (4, 4, 5, 0, 8);
			SetRecipeButton (5, 4, 6, 1, 9);
			SetRecipeButton (6, 5, 7, 2, 9);
			SetRecipeButton (7, 6, 7, 3, 9);
			SetRecipeButton (8, 8, 9, 4, 8);
			SetRecipeButton (9, 8, 9, 5, 9);
		}
	}

	/// <summary>
	/// Top-row variant: up leads to the close button.
	/// </summary>
	public virtual void SetRecipeButton(int i, int l, int r, int d) {
		rm_ButtonsKeyNav [i].onLeft = rm_Buttons [l];
		rm_ButtonsKeyNav [i].onRight = rm_Buttons [r];
		rm_ButtonsKeyNav [i].onUp = rm_CloseButton;
		rm_ButtonsKeyNav [i].onDown = rm_Buttons [d];
	}

	/// <summary>
	/// Lower-row variant: up leads to the given button.
	/// </summary>
	public virtual void SetRecipeButton(int i, int l, int r, int u, int d) {
		rm_ButtonsKeyNav [i].onLeft = rm_Buttons [l];
		rm_ButtonsKeyNav [i].onRight = rm_Buttons [r];
		rm_ButtonsKeyNav [i].onUp = rm_Buttons [u];
		rm_ButtonsKeyNav [i].onDown = rm_Buttons [d];
	}

	/// <summary>
	/// The landscape and portrait groups are exact opposites. Landscape VR takes the portrait set,
	/// phone group included.
	/// </summary>
	public virtual void Set_OrderMenu(){
		if (isLandscape && !isVrOn) {
			phoneGroup.SetActive (false);
			crackedLandscapeGroup.SetActive (true);
			rebootingLandscapeGroup.SetActive (true);
			ordersPortraitGroup.SetActive (false);
			ordersLandscapeGroup.SetActive (true);
			boostersPortraitGroup.SetActive (false);
			boostersLandscapeGroup.SetActive (true);
		} else {
			phoneGroup.SetActive (true);
			crackedLandscapeGroup.SetActive (false);
			rebootingLandscapeGroup.SetActive (false);
			ordersPortraitGroup.SetActive (true);
			ordersLandscapeGroup.SetActive (false);
			boostersPortraitGroup.SetActive (true);
			boostersLandscapeGroup.SetActive (false);
		}
	}

	/// <summary>
	/// The time display switches between a top and a top-left anchor, and only one is enabled at a
	/// time. After the half-second wait, the food icon's world position is projected through
	/// camArr_Main[2] to screen space. Its z is then set to 15.
	/// </summary>
	public virtual IEnumerator Set_HUD(){
		if (isLandscape && !isVrOn) {
			int yPos = -60;
			pauseButtonPosFix.localPosition = new Vector3 (pauseButtonPosFix.localPosition.x, yPos, pauseButtonPosFix.localPosition.z);
			timeAnchor_Top.enabled = false;
			timeAnchor_TopLeft.enabled = true;
		}else {
			int yPos = -150;
			pauseButtonPosFix.localPosition = new Vector3 (pauseButtonPosFix.localPosition.x, yPos, pauseButtonPosFix.localPosition.z);
			timeAnchor_TopLeft.enabled = false;
			timeAnchor_Top.enabled = true;
		}
		yield return new WaitForSeconds (0.5f);
		foodCollectPos = camArr_Main [2].WorldToScreenPoint (hudFoodIconTrans.position);
		foodCollectPos.z = 15;
	}

	/// <summary>
	/// Depends on orientation only; VR does not change the result screen.
	/// </summary>
	public virtual void Set_Result(){
		if (isLandscape) {
			resultBgSprite.height = 700;
			resultItemGrid.cellHeight = 86;
			int yPos = 315;
			resultItemGrid.transform.localPosition = new Vector3 (resultItemGrid.transform.localPosition.x, yPos, resultItemGrid.transform.localPosition.z);
		} else {
			resultBgSprite.height = 850;
			resultItemGrid.cellHeight = 130;
			int yPos = 340;
			resultItemGrid.transform.localPosition = new Vector3 (resultItemGrid.transform.localPosition.x, yPos, resultItemGrid.transform.localPosition.z);
		}
		resultItemGrid.enabled = true;
	}

	/// <summary>
	/// True when landscape; reflects the last orientation change CheckScreenRotate saw, not the
	/// live device state.
	/// </summary>
	public virtual bool GetScreenOrientation(){
		return isLandscape;
	}
}
