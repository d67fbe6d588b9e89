/*
 * Builds all of Route_1 in one call. Build clears the shared type table, sets the layer rules,
 * makes cameras and lights, and calls the other builders for the road, pools, fever platform,
 * finish line, rigs and caller prefabs. It then creates the LevelManager object, wires its
 * managers to one another, and builds the UI. The UI helpers read static fields set in order:
 * levelManagerObj exists before any Btn call, and ui, triggers, popups and references are set at
 * the start of BuildUI, before any Popup, RoadTutor or RefLabel call. Fill sets the fields of each
 * GUI class, and its callback picks a parent by field name; later lines move pieces into popups
 * and groups. Tween opens a panel and Tween at -1 (Closes) closes one, so a single click can open
 * one panel and close others.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Route_1: cameras, the street (RoadScene), the characters, the LevelManager object with all its
/// managers, and the UI: the HUD, menus, popups and buttons. Each button is an object whose OnClick
/// reaches LevelManager (ButtonMessage) and opens or closes a menu (UIPlayTween).
/// </summary>
public static class RouteScene
{
	/// <summary>
	/// The target of every button message; it must be set before BuildUI runs.
	/// </summary>
	static GameObject levelManagerObj;
	/// <summary>
	/// Containers set at the start of BuildUI: triggers holds the message-only objects, popups
	/// every popup, and references the hidden localized labels.
	/// </summary>
	static Transform ui, triggers, popups, references;

	public static void Build()
	{
		// Cleared first, so a rebuild starts from an empty type table.
		shared.Clear();
		RoadScene.Layers();

		// The rig starts at (4, 1.5, -0.4), the runner's StandBy camera point, and MainCamera is
		// given it as posTrans.
		GameObject rig = Make("CameraRig", null, 4, 1.5f, -0.4f);
		GameObject cam = Make("MainCamera", rig.transform);
		cam.tag = "MainCamera";
		Camera mainCam = Add<Camera>(cam);
		MainCamera mainCamera = Add<MainCamera>(cam);
		mainCamera.posTrans = rig.transform;
		Camera uiCam = Make<Camera>("UICamera", null);
		UICamera uiCamera = Add<UICamera>(uiCam.gameObject);
		Camera hudCam = Make<Camera>("HUDCamera", null, 0, 0, -10);
		// The two _R cameras start hidden; LayoutManager later receives them as camArr_Right.
		GameObject[] rightCams = { Make<Camera>("MainCamera_R", rig.transform).gameObject, Make<Camera>("UICamera_R", uiCam.transform).gameObject };
		foreach (GameObject right in rightCams) right.SetActive(false);
		uiCam.cullingMask = hudCam.cullingMask = rightCams[1].GetComponent<Camera>().cullingMask = 1 << 5; // the UI layer
		Light sun = Make<Light>("Sun", null, 0, 20, 0);
		Make<SkyControl>("Sky", null);
		Make<TunnelLightPosFix>("TunnelLight", null, 0, 5, 300);
		GameObject spawn = Make("SpawnPoint", null, -3, 0, 0);

		FlatManager flatManager = RoadScene.BuildRoad();
		PoolManager poolManager = RoadScene.BuildPools(spawn.transform);
		RoadScene.BuildFever();
		FinishLine finishLine = RoadScene.BuildFinishLine();
		GameObject[] rigs = CharacterRigs.Build();
		// 10 callers and 6 super callers, the same counts as the FinishLine icons.
		GameObject[] callers = Array(10, i => Host.MakePrefab(Make("Caller" + i, null)));
		GameObject[] superCallers = Array(6, i => Host.MakePrefab(Make("SuperCaller" + i, null)));
		Transform traffic = Make("Traffic", null, 8, 0, 0).transform;
		// Three traffic cars, inactive, at x 8 and z 0, 4 and 8.
		Vehicle_BaseTraffic[] vehicles = Array(3, i =>
		{
			Vehicle_BaseTraffic v = Make<Vehicle_BaseTraffic>("Car" + i, traffic, 0, 0, i * 4);
			v.thisTrans = v.transform;
			v.gameObject.SetActive(false);
			return v;
		});

		// Created before BuildUI, because every Btn sends its messages here.
		levelManagerObj = Make("LevelManager", null);
		levelManagerObj.tag = "LevelManager";
		LevelManager lm = Add<LevelManager>(levelManagerObj);
		GuiManager gui = Add<GuiManager>(levelManagerObj);
		AudioManager audio = Add<AudioManager>(levelManagerObj);
		ChallengeManager challenge = Add<ChallengeManager>(levelManagerObj);
		CurveManager curve = Add<CurveManager>(levelManagerObj);
		PUsManager pus = Add<PUsManager>(levelManagerObj);
		OrderManager orders = Add<OrderManager>(levelManagerObj);
		StartBoosterManager boosters = Add<StartBoosterManager>(levelManagerObj);
		CharManager chars = Add<CharManager>(levelManagerObj);
		PropertyManager property = Add<PropertyManager>(levelManagerObj);
		RecipeManager recipes = Add<RecipeManager>(levelManagerObj);
		DayManager day = Add<DayManager>(levelManagerObj);
		Add<TimeManager>(levelManagerObj);
		DistanceManager distance = Add<DistanceManager>(levelManagerObj);
		BaseTrafficControl trafficControl = Add<BaseTrafficControl>(levelManagerObj);
		CheatManager cheat = Add<CheatManager>(levelManagerObj);
		LayoutManager layout = Add<LayoutManager>(levelManagerObj);
		// These eight components are stored in shared under their runtime types, one entry per
		// type.
		foreach (Component c in new Component[] { lm, gui, orders, recipes, mainCamera, layout, day, finishLine })
			shared[c.GetType()] = c;

		lm.uicamera = uiCamera;
		lm.spawnPointTrans = spawn.transform;
		distance.finishLine = finishLine;
		day.sunLight = sun;
		trafficControl.vehicles = vehicles;
		curve.curvedMaterialsArr = Array(3, i => new Material("Curved" + i));
		audio.audioComponent = Add<AudioSource>(Make("SFX", levelManagerObj.transform));
		audio.collectFoodAudio = Add<AudioSource>(Make("CollectFoodSFX", levelManagerObj.transform));
		List<AudioClip> clips = new List<AudioClip>();
		foreach (string name in new[] { "Cheers", "Fail", "NewOrder", "ResultMenuOpen", "ResultTic", "TakeCoins", "ThumbsUp", "TimerCountDown", "TimesUp" })
			clips.Add(new AudioClip(name));
		// The array holds 15 clips: the nine named ones at 0..8, then PhonePickUp_1..6 at 9..14.
		for (int i = 1; i <= 6; i++) clips.Add(new AudioClip("PhonePickUp_" + i));
		audio.sfxClipsArr = clips.ToArray();
		audio.bgmIdle = new AudioClip("BGM_Idle");
		// Indexes 0 to 2 are BGM_Game0..2 and index 3 is BGM_Night.
		audio.bmgArr = Array(4, i => new AudioClip(i == 3 ? "BGM_Night" : "BGM_Game" + i));
		orders.callerPrefabs = callers;
		orders.s_CallerPrefabs = superCallers;
		chars.charModelArr = rigs;
		chars.charMaterialArr = Array(9, i => new Material("Char" + i));
		// One price per rig (nine); the first two characters cost 0.
		chars.charPriceArr = new[] { 0, 0, 10, 20, 30, 40, 50, 60, 80 };
		chars.upgradePrice = new float[] { 0, 0, 5, 10, 15, 20 };

		BuildUI(lm, gui, chars, orders, property, recipes, boosters, pus, cheat, layout, mainCam, uiCam, hudCam, rightCams);
		// Set after BuildUI, once LayoutManager's fields have been filled there.
		mainCamera.layoutManager = layout;
	}

	static GameObject Panel(string name, Transform parent, bool active)
	{
		GameObject panel = Make(name, parent);
		panel.SetActive(active);
		return panel;
	}

	/// <summary>A button: its OnClick sends each method (with an optional "=argument") to the
	/// LevelManager object.</summary>
	static GameObject Btn(Transform parent, string name, params string[] methods)
	{
		// Each method string may carry "=argument", which goes into stringData; without it
		// stringData is null. Each method gets its own Button on the same object, all aimed at
		// levelManagerObj, so one click sends them in turn. With no methods the object only opens
		// or closes panels.
		GameObject b = Make(name, parent);
		foreach (string m in methods)
		{
			string[] p = m.Split('=');
			Button(b, levelManagerObj, p[0]).stringData = p.Length > 1 ? p[1] : null;
		}
		return b;
	}

	/// <summary>A popup that the trigger opens; each of its buttons sends its methods, then closes it.</summary>
	static GameObject Popup(GameObject trigger, string name, params string[] buttons)
	{
		GameObject popup = Panel(name, popups, false);
		Make<UILabel>("Title", popup.transform).text = name;
		foreach (string b in buttons)
		{
			// "Name:M1,M2" makes a button called Name that sends M1 and M2. A bare name such as
			// "OK" sends nothing and only closes the popup.
			string[] p = b.Split(':');
			Tween(Btn(popup.transform, p[0], p.Length > 1 ? p[1].Split(',') : new string[0]), popup, -1);
		}
		// The trigger must already carry a UIPlayTween; the callers add one first. A null trigger
		// leaves the popup with no opener.
		if (trigger != null) trigger.GetComponent<UIPlayTween>().tweenTarget = popup;
		return popup;
	}

	/// <summary>A road trigger that opens a tutorial popup and sends its methods (pausing the run).</summary>
	static GameObject RoadTutor(string name, float z, string popupName, string opener, string done)
	{
		GameObject trigger = Make(name, null, 0, 0, z);
		// A trigger box 12 wide and 4 high spans the road at z. Its target is a button under
		// Triggers that sends opener, while the popup's OK button sends done.
		Box(trigger, new Vector3(0, 2, 0), new Vector3(12, 4, 1), true);
		GameObject target = Btn(triggers, "Open" + popupName, opener);
		Add<UIPlayTween>(target);
		Popup(target, popupName, "OK:" + done);
		Add<Trigger_Tutor>(trigger).target = target;
		return trigger;
	}

	/// <summary>A hidden reference label whose localized text the scripts append to others; it stays
	/// active so that it follows the language.</summary>
	static UILabel RefLabel(string name, Transform parent, string key)
	{
		// Labels are grouped under References/<parent name>, and an existing group of that name is
		// reused. For example, QuestCard, RandomCard0..2 and Item0..5 each get one group. The
		// label is disabled but its object stays active.
		UILabel label = Make<UILabel>(name, references.Find(parent.name) ?? Make(parent.name, references).transform);
		label.enabled = false;
		Add<UILocalize>(label.gameObject).key = key;
		return label;
	}

	static void Closes(GameObject button, params GameObject[] panels)
	{
		foreach (GameObject p in panels) Tween(button, p, -1);
	}

	static void BuildUI(LevelManager lm, GuiManager gui, CharManager chars, OrderManager orders, PropertyManager property, RecipeManager recipes,
		StartBoosterManager boosters, PUsManager pus, CheatManager cheat, LayoutManager layout, Camera mainCam, Camera uiCam, Camera hudCam, GameObject[] rightCams)
	{
		ui = Make("UI", null).transform;
		triggers = Make("Triggers", ui).transform;
		popups = Make("Popups", ui).transform;
		references = Make("References", ui).transform;
		Transform hud = Make("HUD", ui).transform;
		GameObject mainMenu = Panel("MainMenu", ui, true);
		GameObject gameHud = Panel("GameHUD", ui, false);
		GameObject boosterMenu = Panel("BoosterMenu", ui, false);
		GameObject resultMenu = Panel("ResultMenu", ui, false);
		GameObject charMenu = Panel("CharMenu", ui, false);
		GameObject propertyMenu = Panel("PropertyMenu", ui, false);
		GameObject pusMenu = Panel("PowerUpMenu", ui, false);
		GameObject recipeMenu = Panel("RecipeMenu", ui, false);
		GameObject settingMenu = Panel("SettingMenu", ui, false);
		GameObject storeMenu = Panel("StoreMenu", ui, false);
		GameObject moreGames = Panel("MoreGamesMenu", ui, false);
		// Sends fields named trigger_... to Triggers and returns null for the rest, which leaves
		// them under the parent given to Fill.
		System.Func<FieldInfo, Transform> trig = f => f.Name.StartsWith("trigger_") ? triggers : null;

		// Tutorials: the road ones open their popup and pause the run.
		GUI_Tutorial tutor = gui.TutorMenu = new GUI_Tutorial();
		// The four road tutorials sit at z 12, 40, 70 and 100 and pause the run; all four mode
		// triggers sit at z 6.
		tutor.trigger_ControlLR = RoadTutor("TutorTrigger_ControlLR", 12, "TutorControlLR", "PauseGame", "TutorControlDone");
		tutor.trigger_ControlUD = RoadTutor("TutorTrigger_ControlUD", 40, "TutorControlUD", "PauseGame", "TutorControlDone");
		tutor.trigger_IGHUD = RoadTutor("TutorTrigger_IGHUD", 70, "TutorIGHUD", "PauseGame", "TutorHUDDone");
		tutor.trigger_Rush = RoadTutor("TutorTrigger_Rush", 100, "TutorRush", "PauseGame", "TutorRushDone");
		tutor.modeTrigger_Marathon = RoadTutor("ModeTrigger_Marathon", 6, "TutorMarathon", "TutorShowGameMode", "ResumeGame");
		tutor.modeTrigger_Endless = RoadTutor("ModeTrigger_Endless", 6, "TutorEndless", "TutorShowGameMode", "ResumeGame");
		tutor.modeTrigger_YOLO = RoadTutor("ModeTrigger_YOLO", 6, "TutorYOLO", "TutorShowGameMode", "ResumeGame");
		tutor.modeTrigger_Crazy = RoadTutor("ModeTrigger_Crazy", 6, "TutorCrazy", "TutorShowGameMode", "ResumeGame");
		Fill(tutor, ui, trig);
		Popup(tutor.trigger_Welcome, "Welcome", "OK:TutorWelcomeDone");
		Popup(tutor.trigger_OrderMenu, "TutorOrderMenu", "OK:TutorOrderMenuDone");
		Popup(tutor.trigger_BoosterMenu, "TutorBoosterMenu", "OK:TutorBoosterMenuDone");
		GameObject pusTutor = Popup(tutor.trigger_PUs, "TutorPUs", "OK:ResumeGame");
		// The power-up name, icon and description are moved into the TutorPUs popup so they show
		// and hide with it.
		foreach (Component c in new Component[] { tutor.PUs_Name, tutor.PUs_Icon, tutor.PUs_Des })
			c.transform.SetParent(pusTutor.transform, false);
		// A camera trigger box spans the road at z 3.
		Box(Make<CameraTrigger>("CameraTrigger", null, 0, 0, 3).gameObject, new Vector3(0, 2, 0), new Vector3(12, 4, 1), true);

		// Main menu, with the order phone.
		GUI_MainMenu menu = gui.MainMenu = new GUI_MainMenu();
		Fill(menu, mainMenu.transform, trig);
		// The title first set from the popup name is replaced here.
		Popup(menu.trigger_Refund, "Refund", "OK:GetRefund").transform.Find("Title").GetComponent<UILabel>().text = "Refund for the old version";
		menu.menu_RefundNum.transform.SetParent(popups.Find("Refund"), false);
		Popup(menu.trigger_NewVersionScreen, "NewVersion", "OK:TutorNewVersionDone");
		// The cracked-phone menu starts hidden; the fill group, the OK button and the tutor label
		// are moved under it, and the fill into its group.
		menu.phoneCrackedMenu.SetActive(false);
		menu.phoneFixedOKButton.SetActive(false);
		foreach (GameObject g in new[] { menu.rebootingFillGroup, menu.phoneFixedOKButton })
			g.transform.SetParent(menu.phoneCrackedMenu.transform, false);
		menu.rebootingFill.transform.SetParent(menu.rebootingFillGroup.transform, false);
		menu.rebootingTutorLabel.transform.SetParent(menu.phoneCrackedMenu.transform, false);
		Btn(menu.phoneCrackedMenu.transform, "Reboot", "RebootingPhone");
		Button(menu.phoneFixedOKButton, levelManagerObj, "PhoneFixed");
		// The OK button sends PhoneFixed and closes the cracked-phone menu.
		Closes(menu.phoneFixedOKButton, menu.phoneCrackedMenu);
		Btn(mainMenu.transform, "PhoneButton", "CheckScreenCrack");
		Closes(Btn(menu.orderGroup.transform, "Close"), menu.orderGroup);
		// Each sub-menu button sends its view message and opens its panel; Setting, Store and
		// MoreGames only open.
		Tween(Btn(mainMenu.transform, "CharButton", "TurnCharView"), charMenu);
		Tween(Btn(mainMenu.transform, "CartButton", "TurnPropertyView"), propertyMenu);
		Tween(Btn(mainMenu.transform, "PowerUpButton", "TurnSubMenuView"), pusMenu);
		Tween(Btn(mainMenu.transform, "RecipeButton", "TurnSubMenuView"), recipeMenu);
		Tween(Btn(mainMenu.transform, "SettingButton"), settingMenu);
		Tween(Btn(mainMenu.transform, "StoreButton"), storeMenu);
		Tween(Btn(mainMenu.transform, "MoreGamesButton"), moreGames);
		// The two video buttons send the same method, with stringData SoftCurrency or
		// HardCurrency.
		Btn(mainMenu.transform, "VideoCoinButton", "Show_RewardedVideo=SoftCurrency");
		Btn(mainMenu.transform, "VideoGoldButton", "Show_RewardedVideo=HardCurrency");
		// CheatButton1..3 each send the method of the same name.
		for (int i = 1; i <= 3; i++) Btn(mainMenu.transform, "CheatButton" + i, "CheatButton" + i);
		Btn(mainMenu.transform, "CheatOpen", "OpenCheatMenu");

		// HUD: coins, gold and notifications always; the rest only in a run.
		HashSet<string> always = new HashSet<string> { "hud_CoinLabel", "hud_GoldLabel", "notificationObj", "notificationDesLabel", "notificationDesLabelKey", "heavyFogWarning", "onScreenMudEfx", "onScreenGhostEfx", "startupSpeedButtonTween", "dRoadTrapUnlockIcon" };
		GUI_HUD h = gui.HUD = new GUI_HUD();
		h.orderModeColor = new[] { new Color(0.9f, 0.6f, 0.1f), new Color(0.2f, 0.6f, 0.9f), new Color(0.5f, 0.3f, 0.8f), new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.3f) };
		h.notificationObj = Make("notificationObj", hud);
		h.notificationDesLabel = Make<UILabel>("notificationDesLabel", h.notificationObj.transform);
		h.hud_Ref_NextOrderIndex = RefLabel("hud_Ref_NextOrderIndex", hud, "Ref_NextOrderIndex");
		h.hud_Ref_NextOrderTime = RefLabel("hud_Ref_NextOrderTime", hud, "Ref_NextOrderTime");
		h.hud_Ref_NextOrderSecond = RefLabel("hud_Ref_NextOrderSecond", hud, "Ref_Second");
		// trigger_ fields go to Triggers and names in always go to HUD. Everything else goes under
		// GameHUD, which is hidden outside a run.
		Fill(h, gameHud.transform, f => trig(f) ?? (always.Contains(f.Name) ? hud : null));
		h.hud_StartUpSpriteArr = Array(2, i => Make<UISprite>("StartUpSprite" + i, h.hud_StartUpModeGroup.transform));
		// Each of these starts hidden, with a DeactiveGUI component and a "Popup" clip that raises
		// DeactiveThis.
		foreach (GameObject pop in new[] { h.notificationObj, h.hud_RequestResultGroup, h.hud_BonusTimeLabelObj, h.hud_CoinX2LabelObj, h.hud_NextOrderGroup, h.hud_FinishedLabel })
		{
			pop.SetActive(false);
			Add<DeactiveGUI>(pop);
			Clip(pop, "Popup", 2, 2, "DeactiveThis");
		}
		// These pieces are moved into their groups so that showing or hiding a group carries them
		// with it.
		h.hud_RequestResultReward.transform.SetParent(h.hud_RequestResultGroup.transform, false);
		h.hud_BonusTimeLabel.transform.SetParent(h.hud_BonusTimeLabelObj.transform, false);
		h.hud_NextOrderTrans.SetParent(h.hud_NextOrderGroup.transform, false);
		h.hud_NextOrderDis.transform.SetParent(h.hud_NextOrderGroup.transform, false);
		h.hud_NextOrderTime.transform.SetParent(h.hud_NextOrderGroup.transform, false);
		h.hud_IGModeLabel.transform.SetParent(h.hud_TotalDisLabelObj.transform, false);
		h.hud_TotalDisLabelObj.SetActive(false);
		h.hud_HurryUpLabel.transform.SetParent(h.hud_LifeTimerGroup.transform, false);
		// The hurry-up object gets a label localized by the HurryUp key and starts hidden.
		Add<UILabel>(h.hud_HurryUpLabel);
		Add<UILocalize>(h.hud_HurryUpLabel).key = "HurryUp";
		h.hud_HurryUpLabel.SetActive(false);
		Add<StartUpLabelGroup>(h.hud_StartUpModeGroup).audioCom = Add<AudioSource>(h.hud_StartUpModeGroup);
		Add<DeactiveGUI>(h.hud_StartUpModeGroup);
		// The start-up group's clip raises PlayStartUpGroupSound and then DeactiveThis;
		// StartUpLabelGroup plays through its own AudioSource.
		Clip(h.hud_StartUpModeGroup, "StartUpModeGroup", 2, 0, "PlayStartUpGroupSound", 2, "DeactiveThis");
		h.hud_StartUpModeGroup.SetActive(false);
		// Starting a run opens the game HUD and the pause button and closes the main menu, booster
		// menu and order group; trigger_MainMenu reverses this and also closes the result menu and
		// distance label.
		Tween(h.trigger_StartGame, gameHud);
		Tween(h.trigger_StartGame, h.hud_PauseButton);
		Closes(h.trigger_StartGame, mainMenu, boosterMenu, menu.orderGroup);
		Tween(h.trigger_MainMenu, mainMenu);
		Closes(h.trigger_MainMenu, gameHud, resultMenu, boosterMenu, h.hud_TotalDisLabelObj);
		Tween(h.trigger_BoosterMenu, boosterMenu);
		Closes(h.trigger_BoosterMenu, menu.orderGroup);
		Popup(h.trigger_dRadTrapUnlockMenu, "TrapUnlock", "OK:CheckRateGameMenu");
		// The icon is moved into the TrapUnlock popup, found by the name Popup gave it.
		h.dRoadTrapUnlockIcon.transform.SetParent(popups.Find("TrapUnlock"), false);
		Fps fps = Make<Fps>("Fps", hud);
		fps.fpsLabel = Make<UILabel>("FpsLabel", fps.transform);
		// The UIPlayTween is added inline because Popup needs one on its trigger. The same pause
		// button also sends PauseGame.
		GameObject pause = Popup(h.hud_PauseButton.AddComponent<UIPlayTween>().gameObject, "Pause", "Resume:ResumeGame", "Home:GoToMainMenu");
		Btn(pause.transform, "Music", "SwitchBGM");
		Btn(pause.transform, "Sound", "SwitchSFX");
		Button(h.hud_PauseButton, levelManagerObj, "PauseGame");
		h.hud_PauseModeLabel.transform.SetParent(pause.transform, false);
		// The pause button's EscapeKeyControl is named by two block controls: one on the pause
		// button and one on Resume, whose state is set to true.
		EscapeKeyControl pauseKey = Add<EscapeKeyControl>(h.hud_PauseButton);
		Add<EscapeKeyBlockControl>(h.hud_PauseButton).escapeKeys = new[] { pauseKey };
		Add<EscapeKeyControl>(pause.transform.Find("Resume").gameObject);
		EscapeKeyBlockControl unblock = Add<EscapeKeyBlockControl>(pause.transform.Find("Resume").gameObject);
		unblock.state = true;
		unblock.escapeKeys = new[] { pauseKey };
		// The time video button sends Show_RewardedVideo with stringData "Time".
		Button(h.hud_RewardVideo_Time, levelManagerObj, "Show_RewardedVideo").stringData = "Time";
		Btn(gameHud.transform, "SpeedUp1", "InitSpeedUpLevel1");
		Btn(gameHud.transform, "SpeedUp2", "InitSpeedUpLevel2");

		// Settings.
		GUI_SettingMenu settings = gui.SettingMenu = new GUI_SettingMenu();
		// pauseMenu_ fields go into the Pause popup and moreGames_ fields into the MoreGames menu.
		Fill(settings, settingMenu.transform, f => f.Name.StartsWith("pauseMenu_") ? pause.transform : f.Name.StartsWith("moreGames_") ? moreGames.transform : null);
		foreach (string b in new[] { "SwitchBGM", "SwitchSFX", "SwitchLanguage", "SwitchShadow", "SwitchVR", "ResetData", "QuitGame" })
			Btn(settingMenu.transform, b.Replace("Switch", "") + "Button", b);
		Add<SelectedLightControl>(settingMenu.transform.Find("LanguageButton").gameObject);
		GameObject back = Btn(settingMenu.transform, "Back");
		Closes(back, settingMenu);
		// The Back button also answers the escape key.
		Add<EscapeKeyControl>(back);
		foreach (string b in new[] { "GetWeddingRush", "GetPixelCraze", "SendMailToUs", "GoToMainPage", "RateGame" })
			Btn(moreGames.transform, b, b);
		Closes(Btn(moreGames.transform, "Back"), moreGames);

		// Result menu: its clip counts the result up; the rank stamp's clip shows the rank.
		GUI_ResultMenu result = gui.ResultMenu = new GUI_ResultMenu();
		Fill(result, resultMenu.transform, trig);
		// The menu's audio control and the rank stamp's control both get the LevelManager.
		Add<ResultAnimAudioControl>(resultMenu).levelManager = lm;
		Clip(resultMenu, "ResultMenuOpen", 0.5f, 0.5f, "GetResult");
		Add<ResultStampControl>(result.menu_RankStamp).levelManager = lm;
		Clip(result.menu_RankStamp, "RankStamp", 1, 0.3f, "ShowResultRank", 1, "CheckRecipeUnlockInfo");
		// The stamp starts hidden.
		result.menu_RankStamp.SetActive(false);
		Tween(result.trigger_ResultMenu, resultMenu);
		// Finishing the level hides the pause button, and the Revive button below shows it again.
		Closes(result.trigger_LevelFinished, h.hud_PauseButton);
		// Revive sends Revive, NoThanks sends ShowResultMenu, and the revive texts are moved into
		// the popup.
		GameObject revive = Popup(result.trigger_ReviveMenu, "Revive", "Revive:Revive", "NoThanks:ShowResultMenu");
		foreach (Component c in new Component[] { result.menu_ReviveDesLocalize, result.menu_ReviveDisLeftNumLabel, result.menu_ReviveNumLabel })
			c.transform.SetParent(revive.transform, false);
		Tween(revive.transform.Find("Revive").gameObject, h.hud_PauseButton);
		GameObject unlock = Popup(result.trigger_ModeUnlockMenu, "ModeUnlock", "OK:CheckChallenge");
		foreach (Component c in new Component[] { result.menu_ModeUnlockFoodNameLabel, result.menu_ModeUnlockFoodIcon, result.menu_ModeUnlockModeLabel })
			c.transform.SetParent(unlock.transform, false);
		GameObject challengeSuccess = Popup(result.trigger_ChallengeSuccessMenu, "ChallengeSuccess", "OK:CheckDynamicRoadTrapUnlock");
		foreach (Component c in new Component[] { result.menu_ChallengeDesLabel, result.menu_ChallengeIcon, result.menu_ChallengeTicketLabel })
			c.transform.SetParent(challengeSuccess.transform, false);
		// Every choice ends with ShowResultButton; Rate and Never first send RateGame or
		// NeverRateGame.
		Popup(result.trigger_RateGameMenu, "RateGame", "Rate:RateGame,ShowResultButton", "Never:NeverRateGame,ShowResultButton", "Later:ShowResultButton");
		// The result buttons stay hidden until trigger_ResultMenuButton. Back sends GoToMainMenu
		// and hides them.
		GameObject resultButtons = Panel("Buttons", resultMenu.transform, false);
		Tween(result.trigger_ResultMenuButton, resultButtons);
		Closes(Btn(resultButtons.transform, "Back", "GoToMainMenu"), resultButtons);
		Btn(resultButtons.transform, "Share", "Share_Result");

		// Warnings, store, challenge and power-up HUD.
		GUI_Warning warning = gui.Warning = new GUI_Warning();
		Fill(warning, ui, trig);
		// Both warning popups have a plain OK that only closes.
		Popup(warning.trigger_IAP, "WarningStore", "OK");
		Popup(warning.trigger_RewardVideo, "WarningVideo", "OK");
		GUI_IAP iap = gui.IAP = new GUI_IAP();
		Fill(iap, storeMenu.transform);
		iap.menu_IapWaittingMask.SetActive(false);
		// The object name swaps the dot: IapCoinPack0.99 becomes IapCoinPack0_99, while stringData
		// keeps the dotted name.
		foreach (string pack in new[] { "IapCoinPack0.99", "IapCoinPack4.99", "IapGoldPack0.99", "IapGoldPack4.99" })
			Btn(storeMenu.transform, pack.Replace(".", "_"), "PurchaseIAP=" + pack);
		Closes(Btn(storeMenu.transform, "Back"), storeMenu);
		gui.Challenge = new GUI_Challenge();
		// Challenge fields go under HUD and stay visible outside a run; power-up fields go under
		// GameHUD.
		Fill(gui.Challenge, hud, trig);
		gui.PUs = new GUI_PUs();
		Fill(gui.PUs, gameHud.transform);

		// Characters.
		Fill(chars, charMenu.transform);
		chars.purchaseEFX = Make<ParticleSystem>("PurchaseEfx", charMenu.transform);
		foreach (UISlider slider in new[] { chars.slider_R, chars.slider_G, chars.slider_B })
			slider.onChange.Add(new EventDelegate(chars, "OnSliderChange_" + slider.name.Substring(7)));
		Btn(charMenu.transform, "Previous", "PreviousChar");
		Btn(charMenu.transform, "Next", "NextChar");
		// The buy and upgrade groups go under their buttons. The upgrade button, max-level object
		// and level icon go under purchasedGroup.
		foreach (GameObject g in new[] { chars.buyButton_TrueGroup, chars.buyButton_FalseGroup })
			g.transform.SetParent(chars.buyButton.transform, false);
		foreach (GameObject g in new[] { chars.upgradeButton_TrueGroup, chars.upgradeButton_FalseGroup })
			g.transform.SetParent(chars.upgradeButton.transform, false);
		foreach (Component c in new Component[] { chars.upgradeButton.transform, chars.maxLevelObject.transform, chars.curLevelIcon })
			c.transform.SetParent(chars.purchasedGroup.transform, false);
		// Only the True groups send messages; the False groups stay plain.
		Button(chars.buyButton_TrueGroup, levelManagerObj, "PurchaseChar");
		Button(chars.upgradeButton_TrueGroup, levelManagerObj, "UpgradeChar");
		Button(chars.shareButtonOn, levelManagerObj, "Share_Char");
		Btn(charMenu.transform, "SaveColor", "SaveColor");
		Btn(charMenu.transform, "ResetColor", "ResetToDefaultColor");
		// Back sends CheckCharInfo and then ResumeStandByView, closes the menu and answers the
		// escape key.
		GameObject charBack = Btn(charMenu.transform, "Back", "CheckCharInfo", "ResumeStandByView");
		Closes(charBack, charMenu);
		Add<EscapeKeyControl>(charBack);

		// Orders: the quest card and three random cards, portrait and landscape.
		Fill(layout, ui, f => f.Name.StartsWith("orders") ? menu.orderGroup.transform : f.Name.StartsWith("boosters") ? boosterMenu.transform : f.Name.StartsWith("om_") ? settingMenu.transform : f.Name.StartsWith("trigger_") ? triggers : null);
		// L_ fields go to the landscape group, and others to the portrait group, under a child
		// named after the card that is made once and reused. For example, quest.L_maxGroup ends up
		// under ordersLandscapeGroup/QuestCard.
		System.Func<string, System.Func<FieldInfo, Transform>> cardParent = card => f =>
		{
			Transform group = f.Name.StartsWith("L_") ? layout.ordersLandscapeGroup.transform : layout.ordersPortraitGroup.transform;
			return group.Find(card) ?? Make(card, group).transform;
		};
		OrderQuestItem quest = Make<OrderQuestItem>("QuestCard", menu.orderGroup.transform);
		quest.refLabel_Price = RefLabel("refLabel_Price", quest.transform, "Ref_Price");
		Fill(quest, null, cardParent("QuestCard"));
		foreach (GameObject g in new[] { quest.unlockedGroup, quest.L_unlockedGroup, quest.lockedGroup, quest.L_lockedGroup })
			Add<UIPlayTween>(g);
		quest.maxGroup.SetActive(false);
		quest.L_maxGroup.SetActive(false);
		orders.questItem = quest;
		orders.randomItemArr = Array(3, i =>
		{
			OrderRandomItem card = Make<OrderRandomItem>("RandomCard" + i, menu.orderGroup.transform);
			card.refLabel_Price = RefLabel("refLabel_Price", card.transform, "Ref_Price");
			Fill(card, null, cardParent("RandomCard" + i));
			// Each record label is moved into its record group, in both orientations.
			card.recordLabel.transform.SetParent(card.recordGroup.transform, false);
			card.L_recordLabel.transform.SetParent(card.L_recordGroup.transform, false);
			return card;
		});
		orders.refreshButton = Btn(menu.orderGroup.transform, "RefreshButton", "BuyOrdersMenuRefresh");
		orders.refreshButtonNull = Make("RefreshButtonNull", menu.orderGroup.transform);
		Fill(orders, ui);

		// Boosters.
		boosters.priceLabelArr = Array(6, i => Make<UILabel>("BoosterPrice" + i, boosterMenu.transform));
		// Booster i sends StartWithBooster with stringData "i"; the _Off versions are plain
		// objects.
		boosters.buttonOnArr = Array(6, i => Btn(boosterMenu.transform, "Booster" + i, "StartWithBooster=" + i));
		boosters.buttonOffArr = Array(6, i => Make("Booster" + i + "_Off", boosterMenu.transform));
		// NoBooster starts without a booster; Cancel returns to the main menu.
		Btn(boosterMenu.transform, "NoBooster", "StartWithoutBooster");
		Btn(boosterMenu.transform, "Cancel", "GoToMainMenu");

		// Power-up upgrades, recipes and properties.
		pus.pusMenuItemArr = Array(6, i =>
		{
			PUsMenuItem item = Make<PUsMenuItem>("Item" + i, pusMenu.transform);
			item.PUsIndex = i;
			item.refLabel_Second = RefLabel("refLabel_Second", item.transform, "Ref_Second");
			// startBoost fields go under BoosterMenu/PowerUp<i>, made once, so item i also shows
			// on the booster menu.
			Fill(item, item.transform, f => f.Name.Contains("startBoost") ? boosterMenu.transform.Find("PowerUp" + i) ?? Make("PowerUp" + i, boosterMenu.transform).transform : null);
			// Two price labels: one on the upgrade button and one on the null button.
			item.priceLabelArr = new[] { Make<UILabel>("Price", item.upgradeButton.transform), Make<UILabel>("Price", item.nullButton.transform) };
			foreach (UILabel label in new[] { item.curSecLabel, item.nextSecLabel })
				label.transform.SetParent(item.secLabelGroup.transform, false);
			item.maxSecLabel.transform.SetParent(item.maxButton.transform, false);
			// UpgradePus goes to the item itself, not to the LevelManager; recipes do the same
			// with UpgradeRecipe.
			Button(item.upgradeButton, item.gameObject, "UpgradePus");
			return item;
		});
		Closes(Btn(pusMenu.transform, "Back", "ResumeStandByView"), pusMenu);
		recipes.recipeMenuItem = Array(10, i =>
		{
			RecipeMenuItem item = Make<RecipeMenuItem>("Recipe" + i, recipeMenu.transform);
			item.foodIndex = i;
			// Recipe prices start at 10 + 5i: recipe 3 costs 25 and recipe 9 costs 55.
			item.basePrice = 10 + i * 5;
			Fill(item, item.transform);
			Button(item.upgradeButton, item.gameObject, "UpgradeRecipe");
			return item;
		});
		Closes(Btn(recipeMenu.transform, "Back", "ResumeStandByView"), recipeMenu);
		// Ten carts beside the road at x 6, 3 m apart, from z -4 down to -31.
		property.propertyModelArr = Array(10, i => Make("Cart" + i, null, 6, 0, -4 - i * 3));
		Fill(property, propertyMenu.transform);
		Button(property.buyButton, levelManagerObj, "BuyProperty");
		Btn(propertyMenu.transform, "Share", "Share_Property");
		Closes(Btn(propertyMenu.transform, "Back", "ResumeStandByView"), propertyMenu);

		// Cheat menu, opened by the secret button sequence.
		Fill(cheat, ui);
		// The coin label moves into the cheat menu. Buttons are named by the part before "=", so
		// AddSoftCurrency sends with stringData "1000". The menu starts hidden.
		cheat.coinLabel.transform.SetParent(cheat.cheatMenu.transform, false);
		foreach (string b in new[] { "AddSoftCurrency=1000", "SubSoftCurrency=1000", "AddHardCurrency=10", "SubHardCurrency=10" })
			Btn(cheat.cheatMenu.transform, b.Split('=')[0], b);
		Closes(Btn(cheat.cheatMenu.transform, "Close"), cheat.cheatMenu);
		cheat.cheatMenu.SetActive(false);

		// Layout: cameras, grids, key navigation and the headset settings.
		layout.camArr_Main = new[] { mainCam, uiCam, hudCam };
		layout.camArr_Right = rightCams;
		layout.buttonsArr = Array(6, i => Make<UISprite>("MenuButtonBg" + i, mainMenu.transform));
		// These are the same objects as boosters.buttonOnArr, so the booster section must run
		// first; each object, like each recipe item below, gets a UIKeyNavigation.
		layout.bm_Buttons = Array(6, i => boosters.buttonOnArr[i]);
		layout.bm_ButtonsKeyNav = Array(6, i => Add<UIKeyNavigation>(boosters.buttonOnArr[i]));
		layout.rm_Buttons = Array(10, i => recipes.recipeMenuItem[i].gameObject);
		layout.rm_ButtonsKeyNav = Array(10, i => Add<UIKeyNavigation>(recipes.recipeMenuItem[i].gameObject));
		// Moving the slider calls ChangeVRAmount. The slider is then moved into the Adjust3D
		// popup, whose OK sends SaveVRAmount.
		layout.vrAmountSlider.onChange.Add(new EventDelegate(layout, "ChangeVRAmount"));
		GameObject adjust = Popup(layout.trigger_3dAdjust.AddComponent<UIPlayTween>().gameObject, "Adjust3D", "OK:SaveVRAmount");
		layout.vrAmountSlider.transform.SetParent(adjust.transform, false);
		// The rotate-screen warning starts hidden.
		layout.rotateScreenWarningMenu.SetActive(false);
	}
}
