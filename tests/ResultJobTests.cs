/*
 * Checks what follows the end of a run: the rank and money shown, a saved record, unlock popups,
 * challenge rewards and the cracked phone. RunYolo is the shared step: it runs a quest with
 * dodging until a distance is reached, clears the captured output, then runs without dodging until
 * the run finishes. The tests then wait for popups in the order the game shows them and click
 * through to the main menu. The saves always include NoTutorials and Yolo, so no tutorial blocks
 * the flow.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The result screen, challenges and the cracked phone.</summary>
public class ResultJobTests
{
	/// <summary>Runs a YOLO quest past the distance, then into a trap.</summary>
	static void RunYolo(Game g, int metres)
	{
		g.StartQuest();
		DistanceManager d = Get<DistanceManager>();
		// At most 200 steps of half a second each, which is 100 s of dodging play.
		for (int i = 0; i < 200 && d.curDis < metres; i++) g.Play(0.5f);
		Assert.True(d.curDis >= metres, "ran " + d.curDis);
		// Clears the captured output so later checks see only what happened from here on.
		g.output.GetStringBuilder().Clear();
		g.RunUntilFinished();
		Assert.Equal(LevelStatus.Finished, LM.levelStatus);
	}

	[Fact]
	public void Result_PaysRanksSavesRecordUnlocksModeAndTrapThenBackToMenu()
	{
		using (Game g = new Game(save: NoTutorials + Yolo))
		{
			// Reaching 460 m earns rank S and 3 gold. The distance is saved as RecipeRecord0_3,
			// and RecipeFinishedInfo0 rises from 3 to 4.
			RunYolo(g, 460);
			int metres = Get<DistanceManager>().curDis;
			// ModeUnlock comes first, then TrapUnlock, then the result buttons, and each is waited
			// for in that order.
			g.WaitFor("UI/Popups/ModeUnlock");
			Assert.Equal("S", Text("UI/ResultMenu/menu_CurRankLabel"));
			Assert.Equal(metres + "m", Text("UI/ResultMenu/menu_RankTypeLabel"));
			Assert.Equal(3, Data.hardCurrency);
			Assert.Equal(Data.softCurrency.ToString(), Text("UI/HUD/hud_CoinLabel"));
			Assert.Equal("$" + Data.softCurrency, Text("UI/ResultMenu/menu_TotalMoneyLabel"));
			Assert.Equal(metres, PlayerPrefs.GetInt("RecipeRecord0_3"));
			Assert.True(Shown("UI/ResultMenu/menu_NewRecordLabel"));
			Assert.Equal("ResultMenu_Rank_3", GameObject.Find("UI/ResultMenu/menu_RankIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("Crazy", Text("UI/Popups/ModeUnlock/menu_ModeUnlockModeLabel"));
			Assert.Equal(4, PlayerPrefs.GetInt("RecipeFinishedInfo0"));
			g.Click("UI/Popups/ModeUnlock/OK");
			g.WaitFor("UI/Popups/TrapUnlock");
			g.Click("UI/Popups/TrapUnlock/OK");
			Assert.Equal(0, PlayerPrefs.GetInt("DynamicRoadTrapInfo"));
			Assert.Equal(21, PlayerPrefs.GetInt("RankIngredientsRequest"));
			g.WaitFor("UI/ResultMenu/Buttons");
			// The sun colour is taken before Back, to show it changes once the main menu returns.
			Color day = Get<DayManager>().sunLight.color;
			g.Click("UI/ResultMenu/Buttons/Back");
			Assert.True(Shown("UI/MainMenu"));
			Assert.NotEqual(day, Get<DayManager>().sunLight.color);
			g.Wait(1);
			Assert.Equal("BGM_Idle", GameObject.Find("BGM").GetComponent<AudioSource>().clip.name);
			// Three calls leave the rate popup hidden. The fourth brings it up.
			for (int i = 2; i < 5; i++) g.Do("click LevelManager CheckRateGameMenu");
			Assert.False(Shown("UI/Popups/RateGame"));
			g.Do("click LevelManager CheckRateGameMenu", "wait 0.5");
			Assert.True(Shown("UI/Popups/RateGame"));
		}
	}

	[Fact]
	public void Challenge_ProgressFromPowerUpsWinsAndPaysTicketsThenANewOne()
	{
		using (Game g = new Game(save: NoTutorials + Yolo + "int\tTutorPUs1\t1\nint\tTutorPUs2\t1\nint\tTutorPUs3\t1\nint\tTutorPUs4\t1\nint\tTutorPUs5\t1\nint\tTutorPUs6\t1\n"))
		{
			ChallengeManager c = Get<ChallengeManager>();
			g.StartQuest();
			g.Wait(1.5f);
			int type = c.curChaType;
			// Maps each challenge type, by index, to the power-up that advances it. Type 7 needs
			// three pickups. Type 8 gets none and is met with 500 collects instead.
			int[] pickups = { 0, 1, 2, 3, 4, 5, 7, 1, 1 };
			for (int i = 0; i < (type == 7 ? 3 : 1) && type != 8; i++)
			{
				PlacePickup((PowerUPsType)pickups[type]);
				g.Wait(0.2f);
			}
			for (int i = 0; i < (type == 8 ? 500 : 0); i++) PlayerCtrl.Instance.GetCollectObj(0);
			Assert.True(c.isSuccess);
			Assert.Equal("Challenge complete!", Text("UI/HUD/notificationObj/notificationDesLabel"));
			// Ends the level directly instead of running to the finish.
			LM.LevelFinished();
			g.WaitFor("UI/Popups/ChallengeSuccess");
			Assert.NotEqual("", Text("UI/Popups/ChallengeSuccess/menu_ChallengeDesLabel"));
			Assert.Equal("+2", Text("UI/Popups/ChallengeSuccess/menu_ChallengeTicketLabel"));
			g.Click("UI/Popups/ChallengeSuccess/OK");
			Assert.Equal(2, Data.hardCurrency);
			g.WaitFor("UI/ResultMenu/Buttons");
			g.Click("UI/ResultMenu/Buttons/Back");
			Assert.False(c.isSuccess);
			// After Back a new challenge starts at 0. Its target is 3 for type 7, 500 for type 8
			// and 1 for any other type.
			Assert.Equal("0 / " + (c.curChaType == 7 ? 3 : c.curChaType == 8 ? 500 : 1), Text("UI/HUD/hud_DesLabel"));
		}
	}

	[Fact]
	public void CrackedPhone_AfterAResultRebootsThenIsFixed()
	{
		// Seed 3 fixes the random draws. Up to 40 short runs are made until the phone button opens
		// the cracked menu.
		using (Game g = new Game(seed: 3, save: NoTutorials + Yolo))
		{
			for (int run = 0; run < 40; run++)
			{
				RunYolo(g, 0);
				// Waits up to 900 frames for either the result buttons or the rate popup. The rate
				// popup is closed with Later, if it shows.
				for (int i = 0; i < 900 && !Shown("UI/ResultMenu/Buttons") && !Shown("UI/Popups/RateGame"); i++) g.Wait(1 / 60f);
				if (Shown("UI/Popups/RateGame")) g.Click("UI/Popups/RateGame/Later");
				g.WaitFor("UI/ResultMenu/Buttons");
				g.Click("UI/ResultMenu/Buttons/Back");
				g.Click("UI/MainMenu/PhoneButton");
				if (Shown("UI/MainMenu/phoneCrackedMenu")) break;
			}
			Assert.True(Shown("UI/MainMenu/phoneCrackedMenu"));
			Assert.False(Shown("UI/MainMenu/orderGroup"));
			// The tip label must use a CrackedTutor_ key and show that key's localized text.
			string tip = GameObject.Find("UI/MainMenu/phoneCrackedMenu/rebootingTutorLabel").GetComponent<UILocalize>().key;
			Assert.StartsWith("CrackedTutor_", tip);
			Assert.Equal(Localization.Get(tip), Text("UI/MainMenu/phoneCrackedMenu/rebootingTutorLabel"));
			g.Click("UI/MainMenu/phoneCrackedMenu/Reboot");
			g.Wait(1);
			// One second after Reboot the fill is past 0.4. After 1.5 s more the fixed button can
			// be clicked, and the order group opens again.
			Assert.True(GameObject.Find("UI/MainMenu/phoneCrackedMenu/rebootingFillGroup/rebootingFill").GetComponent<UISprite>().fillAmount > 0.4f);
			g.Wait(1.5f);
			g.Click("UI/MainMenu/phoneCrackedMenu/phoneFixedOKButton");
			Assert.False(Shown("UI/MainMenu/phoneCrackedMenu"));
			g.Click("UI/MainMenu/PhoneButton");
			Assert.True(Shown("UI/MainMenu/orderGroup"));
		}
	}
}
