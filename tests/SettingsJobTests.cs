/*
 * Each test builds a Game harness in a using block, so each instance is disposed before the next
 * starts. The save is NoTutorials plus tab-separated type, key and value lines. Clicks name UI
 * paths, and Do sends text commands. Results are read from live components, PlayerPrefs, label
 * texts, Shown and the harness output log. The tests cover the settings toggles, headset split
 * view and screen turning, share points, outgoing links with the rate prompt, and the street
 * world's day, traffic and camera.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>Settings, headset mode and layout, share, links and the world around the street.</summary>
public class SettingsJobTests
{
	[Fact]
	public void Settings_MusicSoundLanguageShadowsResetAndQuit()
	{
		// The 500 seeded coins make the reset visible, since the coin label must read "0"
		// afterwards.
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t500\n"))
		{
			g.Click("UI/MainMenu/SettingButton");
			// Each of these toggles starts on. One click is checked three ways: on the live
			// component, on its saved PlayerPrefs key and on the matching off icon.
			g.Click("UI/SettingMenu/BGMButton");
			Assert.Equal(0, GameObject.Find("BGM").GetComponent<AudioSource>().volume);
			Assert.Equal(0, PlayerPrefs.GetInt("BGMVolume"));
			Assert.True(Shown("UI/SettingMenu/mainMenu_BGMOff"));
			g.Click("UI/SettingMenu/SFXButton");
			Assert.Equal(0, AudioListener.volume);
			Assert.Equal(0, PlayerPrefs.GetInt("GlobalAudioVolume"));
			// The language switch relabels the visible order card at once, both its name and its
			// price text.
			g.Click("UI/SettingMenu/LanguageButton");
			Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
			Assert.Equal("热狗", Text("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/nameLabel"));
			Assert.Equal("$10每份", Text("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/label_Price"));
			Assert.True(Shown("UI/SettingMenu/mainMenu_CN"));
			g.Click("UI/SettingMenu/ShadowButton");
			Assert.Equal(LightShadows.None, Get<DayManager>().sunLight.shadows);
			Assert.Equal(0, PlayerPrefs.GetInt("ShadowSetting"));
			Assert.True(Shown("UI/SettingMenu/mainMenu_ShadowOff"));
			// The LevelManager found before the reset is kept, so that a different instance found
			// afterwards proves the scene was reloaded.
			GameObject street = GameObject.Find("LevelManager");
			g.Click("UI/SettingMenu/ResetDataButton");
			Assert.NotSame(street, GameObject.Find("LevelManager"));
			Assert.Equal("0", Text("UI/HUD/hud_CoinLabel"));
			// The reset also removes the Language key, so it clears more than currencies.
			Assert.False(PlayerPrefs.HasKey("Language"));
			// The settings menu has to be opened again after the reset before Quit can be clicked.
			g.Click("UI/MainMenu/SettingButton");
			g.Click("UI/SettingMenu/QuitGameButton");
			// A quit shows up as the Host.quitRequested flag, not as the process ending.
			Assert.True(Host.quitRequested);
		}
	}

	[Fact]
	public void Headset_SwitchAmountLayoutsAndLoadingSplitView()
	{
		// With VRSetting 1 saved and startSeconds at 0.5, the loading screen is still checked in
		// split view: its main UI camera covers half the width and a right-eye camera is shown.
		using (Game g = new Game(save: NoTutorials + "int\tVRSetting\t1\n", startSeconds: 0.5f))
		{
			Assert.Equal(0.5f, GameObject.Find("LoadingScreen/UICamera_Main").GetComponent<Camera>().rect.width);
			Assert.True(Shown("LoadingScreen/UICamera_R"));
		}
		using (Game g = new Game(save: NoTutorials))
		{
			Camera main = GameObject.Find("CameraRig/MainCamera").GetComponent<Camera>();
			Assert.Equal(85, main.fieldOfView);
			// Turning to landscape lowers the field of view from 85 to 65 and swaps the portrait
			// order cards for the landscape group.
			g.Do("turn landscape");
			Assert.Equal(65, main.fieldOfView);
			Assert.True(Shown("UI/MainMenu/orderGroup/ordersLandscapeGroup"));
			Assert.False(Shown("UI/MainMenu/orderGroup/ordersPortraitGroup"));
			g.Click("UI/MainMenu/SettingButton");
			// Turning the headset mode on saves VRSetting 1, halves the main camera width and
			// shows a right camera plus the Adjust3D popup.
			g.Click("UI/SettingMenu/VRButton");
			Assert.Equal(1, PlayerPrefs.GetInt("VRSetting"));
			Assert.Equal(0.5f, main.rect.width);
			Assert.True(Shown("CameraRig/MainCamera_R"));
			Assert.True(Shown("UI/Popups/Adjust3D"));
			// A slider value of 1 puts the main camera at x = -0.2, compared to 3 decimals.
			// VRAmount is read back after OK.
			g.Do("drag UI/Popups/Adjust3D/vrAmountSlider 1");
			Assert.Equal(-0.2f, main.transform.localPosition.x, 3);
			g.Click("UI/Popups/Adjust3D/OK");
			Assert.Equal(1, PlayerPrefs.GetFloat("VRAmount"));
			// Turning back to portrait while in headset mode restores full width and shows the
			// rotate-screen warning.
			g.Do("turn portrait");
			Assert.Equal(1, main.rect.width);
			Assert.True(Shown("UI/MainMenu/orderGroup/ordersPortraitGroup"));
			Assert.True(Shown("UI/rotateScreenWarningMenu"));
		}
	}

	[Fact]
	public void Share_CharacterPropertyAndResultShowTheNotification()
	{
		using (Game g = new Game(save: NoTutorials + Yolo))
		{
			// Three share points are used in turn: character, property and result. The output log
			// tags each one "share: " plus its source.
			g.Click("UI/MainMenu/CharButton");
			g.Click("UI/CharMenu/shareButtonOn");
			Assert.Equal("Shared!", Text("UI/HUD/notificationObj/notificationDesLabel"));
			g.Click("UI/CharMenu/Back");
			g.Click("UI/MainMenu/CartButton");
			g.Click("UI/PropertyMenu/Share");
			g.Click("UI/PropertyMenu/Back");
			g.StartQuest();
			g.RunUntilFinished();
			g.WaitFor("UI/ResultMenu/Buttons");
			g.Click("UI/ResultMenu/Buttons/Share");
			Assert.Contains("share: CharColor", g.output.ToString());
			Assert.Contains("share: Property", g.output.ToString());
			Assert.Contains("share: Result", g.output.ToString());
			Assert.True(Shown("UI/HUD/notificationObj"));
		}
	}

	[Fact]
	public void Links_OpenAndNeverRateIsRemembered()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			// Each MoreGames link is clicked in order, and each opened URL is written to the
			// output log. The rate link is matched by its id fragment.
			g.Click("UI/MainMenu/MoreGamesButton");
			foreach (string b in new[] { "GetWeddingRush", "GetPixelCraze", "SendMailToUs", "GoToMainPage", "RateGame" })
				g.Click("UI/MoreGamesMenu/" + b);
			Assert.Contains("open URL http://studio.example/weddingrush", g.output.ToString());
			Assert.Contains("open URL mailto:support@studio.example", g.output.ToString());
			Assert.Contains("open URL http://studio.example/deliverybear", g.output.ToString());
			Assert.Contains("id=com.BrataTra.DeliveryBear", g.output.ToString());
			// Do strings of the form "click LevelManager X" call X on that object. Four checks run
			// first, then NeverRateGame, then one more check and half a second of waiting. After
			// that the popup stays hidden and the flag is saved.
			for (int i = 0; i < 4; i++) g.Do("click LevelManager CheckRateGameMenu");
			g.Do("click LevelManager NeverRateGame", "click LevelManager CheckRateGameMenu", "wait 0.5");
			Assert.False(Shown("UI/Popups/RateGame"));
			Assert.Equal(1, PlayerPrefs.GetInt("NeverRateGame"));
		}
	}

	[Fact]
	public void World_DayAndLightsCurveCameraTrafficTunnelSkyFpsAndBack()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			DayManager day = Get<DayManager>();
			Assert.False(Shown("Segment0/StreetLights"));
			// Street lights are hidden at first. Three day-time steps bring both the base light
			// and segment 0's lights on.
			for (int i = 0; i < 3; i++) day.UpdateDayTime(true);
			Assert.True(Shown("BaseStreetLight"));
			Assert.True(Shown("Segment0/StreetLights"));
			// Abs makes the 0.002 curvature check hold for either bend direction.
			Assert.Equal(0.002f, System.Math.Abs(Get<CurveManager>().curvedMaterialsArr[0].GetFloat("_CurvatureH")));
			Transform cam = GameObject.Find("CameraRig").transform;
			// The stand-by camera position is kept so the check below proves that opening the
			// character menu moves the rig within a second.
			Vector3 standBy = cam.position;
			g.Click("UI/MainMenu/CharButton");
			g.Wait(1);
			Assert.NotEqual(standBy, cam.position);
			g.Do("back");
			Assert.False(Shown("UI/CharMenu"));
			bool traffic = false;
			// 600 steps of 1/60 s simulate 10 seconds. Sightings are OR-ed together because cars
			// appear and leave, so one sample could miss them.
			for (int i = 0; i < 600; i++)
			{
				g.Wait(1 / 60f);
				traffic |= Shown("Traffic/Car0") || Shown("Traffic/Car1") || Shown("Traffic/Car2");
			}
			Assert.True(traffic);
			Assert.NotEqual(Quaternion.identity.eulerAngles, GameObject.Find("Sky").transform.eulerAngles);
			Assert.NotEqual("", Text("UI/HUD/Fps/FpsLabel"));
			Vector3 tunnel = GameObject.Find("TunnelLight").transform.localPosition;
			// Starting a quest clears the traffic cars within 0.2 s.
			g.StartQuest();
			g.Wait(0.2f);
			Assert.False(Shown("Traffic/Car0") || Shown("Traffic/Car1") || Shown("Traffic/Car2"));
			// After play, the tunnel light has moved and the camera is past z = 5. Its x follows
			// the player at 0.8 times, within 0.1; for example, player x 1 gives a camera x near
			// 0.8.
			g.Play(5, false);
			Assert.NotEqual(tunnel, GameObject.Find("TunnelLight").transform.localPosition);
			Assert.True(cam.position.z > 5);
			Assert.Equal(0.8f * PlayerCtrl.Instance.transform.position.x, cam.position.x, 0.1f);
		}
	}
}
