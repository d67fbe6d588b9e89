/*
 * Holds one test for each part of the game players meet first: the start, old-save refunds,
 * tutorials, taking orders, boosters and the run controls. Each test opens a Game in a using
 * block, so the save file is deleted and the console restored even when an assert fails. Some
 * tests open a second Game with a different save, to show how saved keys change what appears.
 * Assertions read UI labels by path, PlayerPrefs keys and the currency in Data.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One short test for each job of the game, driven as a player would.</summary>
public class JobTests
{
	const string Quest = "UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/";

	[Fact]
	public void Start_ShowsLogoMusicAndTheMenuWithOrdersChallengeAndWelcome()
	{
		// A start time of 0 lets the test hear the logo sound after 1 s and then the menu music
		// after 3 s more.
		using (Game g = new Game(startSeconds: 0))
		{
			g.Wait(1);
			Assert.True(GameObject.Find("LoadingScreen/LogoSound").GetComponent<AudioSource>().isPlaying);
			g.Wait(3);
			Assert.True(GameObject.Find("BGM").GetComponent<AudioSource>().isPlaying);
			Assert.True(Get<GuiManager>().SettingMenu.mainMenu_BGMOn.activeSelf);
			Assert.Equal("0", Text("UI/HUD/hud_CoinLabel"));
			Assert.Equal("0", Text("UI/HUD/hud_GoldLabel"));
			Assert.Equal("Hot Dog", Text(Quest + "nameLabel"));
			Assert.Equal("$10 each", Text(Quest + "label_Price"));
			Assert.Equal("$10 each", Text(Card + "0/label_RegularPrice"));
			Assert.StartsWith("0 / ", Text("UI/HUD/hud_DesLabel"));
			Assert.True(Shown("UI/Popups/Welcome"));
			Assert.False(Shown("UI/Popups/NewVersion"));
		}
		// A save holding only TutorWelcome makes NewVersion appear. Its OK button writes
		// NewVersion_VR, and NoTutorials carries that key so other tests never see the popup.
		using (Game g = new Game(save: "int\tTutorWelcome\t1\n"))
		{
			Assert.True(Shown("UI/Popups/NewVersion"));
			g.Click("UI/Popups/NewVersion/OK");
			Assert.True(PlayerPrefs.HasKey("NewVersion_VR"));
		}
	}

	[Fact]
	public void OldSave_ShowsRefundThatAddsCoinsThenChecksTutorial()
	{
		// The three PropertyInfoArr keys bring up a refund of 15000 before Welcome. After OK the
		// coins show 15000 and the old keys are removed.
		using (Game g = new Game(save: "int\tPropertyInfoArr1\t1\nint\tPropertyInfoArr2\t1\nint\tPropertyInfoArr3\t1\n"))
		{
			Assert.Equal("+15000", Text("UI/Popups/Refund/menu_RefundNum"));
			Assert.False(Shown("UI/Popups/Welcome"));
			g.Click("UI/Popups/Refund/OK");
			g.Wait(0.5f);
			Assert.Equal("15000", Text("UI/HUD/hud_CoinLabel"));
			Assert.True(Shown("UI/Popups/Welcome"));
			Assert.False(PlayerPrefs.HasKey("PropertyInfoArr1"));
		}
	}

	[Fact]
	public void Tutorials_PauseTheRunAndAreRemembered()
	{
		using (Game g = new Game())
		{
			// Tutorials are clicked in the order they appear: Welcome, the order menu, then the
			// booster tutorial inside StartQuest.
			g.Click("UI/Popups/Welcome/OK");
			g.Click("UI/MainMenu/PhoneButton");
			g.Wait(0.5f);
			g.Click("UI/Popups/TutorOrderMenu/OK");
			g.StartQuest();
			g.Wait(2);
			// Two seconds into the quest the control tutorial pauses the run with timeScale 0. Its
			// OK resumes the run, and every tutorial passed so far is saved as 1.
			Assert.True(Shown("UI/Popups/TutorControlLR"));
			Assert.Equal(LevelStatus.Paused, LM.levelStatus);
			Assert.Equal(0, Time.timeScale);
			g.Click("UI/Popups/TutorControlLR/OK");
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.Equal(1, PlayerPrefs.GetInt("TutorControl"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorWelcome"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorOrderMenu"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorBoosterMenu"));
		}
	}

	[Fact]
	public void TakeOrder_OpensBoosterMenuAndCrazyStartsAtOnce()
	{
		using (Game g = new Game())
		{
			g.Click("UI/Popups/Welcome/OK");
			// Accepting a random card only opens the booster menu. The level stays Unstarted until
			// a booster choice is made.
			g.Click("UI/MainMenu/orderGroup/RandomCard0", "AcceptOrder");
			Assert.True(Shown("UI/BoosterMenu"));
			Assert.Equal(LevelStatus.Unstarted, LM.levelStatus);
			g.Click("UI/BoosterMenu/Cancel");
		}
		using (Game g = new Game(save: Game.NoTutorials + "int\tRecipeFinishedInfo0\t4\n"))
		{
			// Here the Crazy card goes straight to Started with no booster click, and it plays its
			// start-up sound until the group hides within 5 s.
			g.StartRandom("Crazy");
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.Equal("Crazy", Text("UI/GameHUD/hud_TotalDisLabelObj/hud_IGModeLabel"));
			Assert.True(GameObject.Find("UI/GameHUD/hud_StartUpModeGroup").GetComponent<AudioSource>().isPlaying);
			g.Play(5);
			Assert.False(Shown("UI/GameHUD/hud_StartUpModeGroup"));
		}
	}

	[Fact]
	public void StartRun_WithABoosterBoughtInGoldPlacesItsPickupAhead()
	{
		using (Game g = new Game())
		{
			// The 5 added gold drop to 4 after Booster1, and its magnet pickup lies at z 20 in the
			// left lane.
			g.Do("click LevelManager AddHardCurrency 5");
			g.StartQuest("Booster1");
			Assert.Equal(4, Data.hardCurrency);
			GameObject pickup = GameObject.Find("Pools/PUs_Magnet_/PUs_Magnet_0");
			Assert.Equal(20, pickup.transform.position.z);
			Assert.Equal(-3, pickup.transform.position.x);
		}
	}
}

public class RunJobTests
{
	/// <summary>
	/// Reads PlayerCtrl.Instance on each use, so it follows the runner of the current Game.
	/// </summary>
	static PlayerCtrl P { get { return PlayerCtrl.Instance; } }

	[Fact]
	public void Controls_LaneJumpDoubleJumpSlideRushBufferAndWallBounce()
	{
		using (Game g = new Game(save: Game.NoTutorials))
		{
			g.StartQuest();
			g.Wait(1.8f);
			// The first "right" leaves x at 0, a swipe left reaches -3, and "left" at -3 stays
			// there. Two quick "right" presses carry the runner two lanes, to 3.
			g.Do("right", "wait 0.4");
			Assert.Equal(0, P.transform.position.x);
			g.Do("swipe left", "wait 0.4");
			Assert.Equal(-3, P.transform.position.x);
			g.Do("left", "wait 0.6");
			Assert.Equal(-3, P.transform.position.x);
			g.Do("right", "wait 0.05", "right", "wait 0.8");
			Assert.Equal(3, P.transform.position.x);
			Assert.True(Apex(g) < 2.5f);
			g.Do("wait 1", "slide");
			// A slide shrinks the CharacterController height to 0.64. Two taps during rush end it
			// and show the recovering label.
			Assert.Equal(0.64f, ((CharacterController)P.GetComponent(typeof(CharacterController))).height);
			g.Do("rush", "wait 0.1");
			Assert.True(Shown("UI/GameHUD/hud_RushEfx"));
			g.Do("tap", "tap", "wait 0.1");
			Assert.False(Shown("UI/GameHUD/hud_RushEfx"));
			Assert.Equal("Rush recovering", Text("UI/GameHUD/hud_RushLabelLocalize"));
		}
		// With PlayerIndex 3 owned and chosen, the same double jump goes above 3 instead of below
		// 2.5.
		using (Game g = new Game(save: Game.NoTutorials + "int\tPlayerIndex\t3\nint\tPlayerInfoArr3\t1\n"))
		{
			g.StartQuest();
			g.Wait(1.8f);
			Assert.True(Apex(g) > 3);
		}
	}

	/// <summary>Jumps, jumps again in the air, and returns the highest point reached.</summary>
	static float Apex(Game g)
	{
		// Jumps, jumps again 0.2 s later, then samples y over 40 frames of 1/60 s. The highest
		// value wins, and 0 is the floor.
		g.Do("jump", "wait 0.2", "jump");
		float top = 0;
		for (int i = 0; i < 40; i++)
		{
			g.Wait(1 / 60f);
			top = System.Math.Max(top, P.transform.position.y);
		}
		return top;
	}
}
