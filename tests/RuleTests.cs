/*
 * Checks the rules behind the gameplay by calling LevelManager and the other managers directly
 * instead of playing. Order starts a run the way a card does, and each test then sets one input,
 * such as a score, distance, gold, or time, and reads the result from Data, PlayerPrefs or the GUI
 * labels. Coroutines started by a test only take effect after a Wait. AllModes gives 500 gold and
 * marks the mode and power-up tutorials as seen, so runs of any type start without popups.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules the jobs rest on: ranks, revive prices, ingredients, timer, input, challenges,
/// prices, refusals, distances and saved values.</summary>
public class RuleTests
{
	static PlayerCtrl P { get { return PlayerCtrl.Instance; } }
	/// <summary>
	/// Looked up on each use, like LM.
	/// </summary>
	static GuiManager Gui { get { return Get<GuiManager>(); } }
	/// <summary>
	/// Marks the mode and power-up tutorials as seen, and sets gold to 500.
	/// </summary>
	const string AllModes = "int\tTutorMarathon\t1\nint\tTutorEndless\t1\nint\tTutorYOLO\t1\nint\tTutorCrazy\t1\nint\tHardCurrency\t500\n"
		+ "int\tTutorPUs1\t1\nint\tTutorPUs2\t1\nint\tTutorPUs3\t1\nint\tTutorPUs4\t1\nint\tTutorPUs5\t1\nint\tTutorPUs6\t1\n";

	/// <summary>Takes an order as a card does (food 0 at $10), then starts without a booster.</summary>
	static void Order(Game g, int type, bool isQuest)
	{
		// Order type 4 starts without the booster menu, so there is nothing to click. The 0.1 s
		// wait lets the run begin.
		LM.GetOrderDetail(type, 0, 10, isQuest, false, 1);
		if (type != 4) g.Click("UI/BoosterMenu/NoBooster");
		g.Wait(0.1f);
	}

	/// <summary>
	/// For type 2 as a random order, ranks step up at 600, 1300 and 1800, paying 1, 2 and 3 gold.
	/// For type 3 as a quest, 450 already gives S. Gold is measured as the change across the rank
	/// coroutine.
	/// </summary>
	[Theory]
	[InlineData(2, false, 599, "F", 0)]
	[InlineData(2, false, 600, "B", 1)]
	[InlineData(2, false, 1300, "A", 2)]
	[InlineData(2, false, 1800, "S", 3)]
	[InlineData(3, true, 449, "A", 2)]
	[InlineData(3, true, 450, "S", 3)]
	[InlineData(0, true, 0, "F", 0)]
	public void Rank_ThresholdsAndGoldPerStep(int type, bool isQuest, int score, string rank, int gold)
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			Order(g, type, isQuest);
			int before = Data.hardCurrency;
			// Resets the result menu before the rank coroutine starts. The 2 s wait lets it count
			// up and pay out.
			LM.ResetResultMenu();
			LM.StartCoroutine(LM.GetResultRank(score));
			g.Wait(2);
			Assert.Equal(rank, Gui.ResultMenu.menu_CurRankLabel.text);
			Assert.Equal(gold, Data.hardCurrency - before);
		}
	}

	[Fact]
	public void Rank_ArcadePaysOneGoldOnlyAtSFromFoodAgainstDistance()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			Order(g, 0, true);
			DistanceManager d = Get<DistanceManager>();
			LM.ResetResultMenu();
			// Works out to tarTotalDis / 25 foods, truncated. For example, 500 m gives 20 foods,
			// which must rank S, pay one gold and show "x20".
			int foods = (int)(d.tarTotalDis * 0.01f * 20 / 5);
			LM.collectedFood = foods;
			LM.StartCoroutine(LM.GetResultRank(foods));
			g.Wait(2);
			Assert.Equal("S", Gui.ResultMenu.menu_CurRankLabel.text);
			Assert.Equal("+1", Gui.ResultMenu.menu_RankRewardLabel.text);
			Assert.Equal(1, Data.hardCurrency);
			Assert.Equal("x" + foods, Gui.ResultMenu.menu_RankTypeLabel.text);
		}
	}

	[Fact]
	public void Revive_PriceDoublesUpTo99AndResetsWithANewRun()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			Order(g, 3, false);
			// Eight revives in a row cost 2, 4, 8, 16, 32 and 64. The next doubling, 128, is held
			// at 99.
			int[] paid = new int[8];
			for (int i = 0; i < paid.Length; i++)
			{
				int before = Data.hardCurrency;
				LM.Revive();
				paid[i] = before - Data.hardCurrency;
			}
			Assert.Equal(new[] { 2, 4, 8, 16, 32, 64, 99, 99 }, paid);
			// Going back to the menu and ordering again brings the price back to 2.
			LM.GoToMainMenu();
			Order(g, 3, false);
			int last = Data.hardCurrency;
			LM.Revive();
			Assert.Equal(2, last - Data.hardCurrency);
		}
	}

	/// <summary>
	/// The first row, at 150 m with 500 gold against a 1000 m record in type 2, gets a revive
	/// offer. Each other row changes one input: 1 gold, 90 m, type 0 or a 100 m record. None of
	/// those is offered.
	/// </summary>
	[Theory]
	[InlineData(2, 150, 500, 1000, true)]
	[InlineData(2, 150, 1, 1000, false)]
	[InlineData(2, 90, 500, 1000, false)]
	[InlineData(0, 150, 500, 1000, false)]
	[InlineData(2, 150, 500, 100, false)]
	public void Revive_OfferedPast100MetresForGoldBeforeTheRecordInLaterModesOnly(int type, int metres, int gold, int record, bool offered)
	{
		// The added HardCurrency line comes after AllModes' 500, and the rows depend on this later
		// value taking effect.
		using (Game g = new Game(save: NoTutorials + AllModes + "int\tHardCurrency\t" + gold + "\nint\tRecipeRecord0_" + type + "\t" + record + "\n"))
		{
			Order(g, type, false);
			Get<DistanceManager>().curDis = metres;
			LM.CheckReviveMenu();
			g.Wait(0.5f);
			Assert.Equal(offered, Shown("UI/Popups/Revive"));
			// Exactly one of the revive popup and the result menu shows.
			Assert.Equal(!offered, Shown("UI/ResultMenu"));
		}
	}

	[Fact]
	public void Ingredients_OverflowIntoTheNextFoodAndFuelTopsUpToFull()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			Order(g, 4, false);
			// Four ingredients are collected. With the double active, one more adds 2, which makes
			// 6. That gives 1 food and 1 ingredient left over, so the bar fills to 1/5 = 0.2.
			for (int i = 0; i < 4; i++) P.GetCollectObj(0);
			Assert.Equal(4, LM.collectedIngredient);
			P.gameObject.SendMessage("GetCoinX2");
			P.GetCollectObj(1);
			Assert.Equal(1, LM.collectedFood);
			Assert.Equal(1, LM.collectedIngredient);
			Assert.Equal("1", Gui.HUD.hud_CollectedFoodLabel.text);
			Assert.Equal(0.2f, Gui.HUD.hud_CollectFoodFill.fillAmount, 3);
			Assert.Equal("100%", Gui.HUD.hud_GasBarNum.text);
			// A hurt drops fuel from 100% to 25% and empties the ingredients. One more ingredient
			// then shows 25.5%.
			StartHurt();
			g.Wait(0.1f);
			Assert.Equal("25%", Gui.HUD.hud_GasBarNum.text);
			Assert.Equal(0, LM.collectedIngredient);
			P.GetCollectObj(0);
			Assert.Equal("25.5%", Gui.HUD.hud_GasBarNum.text);
		}
	}

	/// <summary>
	/// Starts the player's hurt coroutine directly, with no trap involved.
	/// </summary>
	static void StartHurt() { P.StartCoroutine(P.GetHurt()); }

	[Fact]
	public void Timer_LabelFormatHurryUpAndBackWithExtraTime()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			Order(g, 0, false);
			TimeManager t = Get<TimeManager>();
			// Traced values: InitTime(400) reads 00:59 after 2.5 s. InitTime(60) reads 00:08 after
			// 1.5 s, with hurry-up showing and a dark red bar. GetExtraTime(1) then gives 00:18
			// and hides hurry-up. InitTime(700, true) leaves 120 seconds.
			t.InitTime(400, false);
			g.Wait(2.5f);
			Assert.Equal("00:59", Gui.HUD.hud_LifeTimerLabel.text);
			t.InitTime(60, false);
			g.Wait(1.5f);
			Assert.Equal("00:08", Gui.HUD.hud_LifeTimerLabel.text);
			Assert.True(Gui.HUD.hud_HurryUpLabel.activeSelf);
			Assert.Equal(new Color(0.5f, 0, 0), Gui.HUD.hud_LifeTimerFG.color);
			t.GetExtraTime(1);
			Assert.Equal("00:18", Gui.HUD.hud_LifeTimerLabel.text);
			Assert.False(Gui.HUD.hud_HurryUpLabel.activeSelf);
			t.InitTime(700, true);
			Assert.Equal(120, t.GetTimeLeft());
		}
	}

	static bool Grounded { get { return ((CharacterController)P.GetComponent(typeof(CharacterController))).isGrounded; } }

	[Fact]
	public void Input_JumpInTheAirIsBufferedForAShortWhileOnly()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			Order(g, 0, false);
			g.Wait(1.8f);
			// Fever is picked up first, so the y limits below are checked against the fever
			// height.
			PlacePickup(PowerUPsType.Fever);
			g.Wait(0.5f);
			Assert.Equal(LevelStatus.Fever, LM.levelStatus);
			// A second jump 0.45 s into a jump is kept and runs on landing. In the next case, one
			// pressed only 0.1 s in is dropped.
			g.Do("jump", "wait 0.45", "jump");
			for (int i = 0; i < 30 && !Grounded; i++) g.Wait(1 / 60f);
			g.Wait(0.1f);
			Assert.True(P.transform.position.y > 100.3f, "the buffered jump runs on landing");
			g.Wait(1.5f);
			g.Do("jump", "wait 0.1", "jump");
			for (int i = 0; i < 60 && !Grounded; i++) g.Wait(1 / 60f);
			g.Wait(0.1f);
			Assert.True(P.transform.position.y < 100.1f, "a jump pressed long before landing is dropped");
		}
	}

	[Fact]
	public void Challenge_ProgressIsClampedAndOnlyItsOwnPowerUpCounts()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			ChallengeManager c = Get<ChallengeManager>();
			Order(g, 0, false);
			// Draws new challenges with seeds 0, 1, 2 and so on, marking each as won so it can be
			// replaced, and stops at the first seed that gives type 8.
			for (int seed = 0; c.curChaType != 8; seed++)
			{
				c.isSuccess = true;
				Random.InitState(seed);
				c.CheckAndGetNewChallenge();
			}
			// An extra-time pickup leaves the collect challenge at 0.
			P.gameObject.SendMessage("GetExtraTime");
			Assert.Equal("0 / 500", Gui.Challenge.hud_DesLabel.text);
			P.gameObject.SendMessage("GetCoinX2");
			// With the double on, 251 collects count 502. Progress is held at 500/500, with the
			// fill at 1.
			for (int i = 0; i < 251; i++) P.GetCollectObj(0);
			Assert.True(c.isSuccess);
			Assert.Equal("500/500", Gui.Challenge.hud_DesLabel.text);
			Assert.Equal(1, Gui.Challenge.hud_FilledSprite.fillAmount);
		}
	}

	[Fact]
	public void Refusals_NothingIsBoughtWithoutEnoughCurrency()
	{
		// With 99 coins and 1 gold, each purchase and upgrade below is refused. Currency, levels
		// and the level status stay as they were.
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t99\nint\tHardCurrency\t1\n"))
		{
			g.Click("UI/MainMenu/CharButton");
			g.Click("UI/CharMenu/Next");
			Assert.False(Shown("UI/CharMenu/buyButton_TrueGroup"));
			Get<CharManager>().PurchaseChar();
			Assert.Equal(0, Data.playerInfoArr[2]);
			g.Click("UI/CharMenu/Back");
			Assert.Equal(1, P.charIndex);
			Get<CharManager>().UpgradeChar();
			Assert.Equal(1, Data.playerInfoArr[1]);
			Assert.False(Shown("UI/MainMenu/orderGroup/RefreshButton"));
			Get<OrderManager>().BuyOrdersMenuRefresh();
			Get<PropertyManager>().BuyProperty();
			Get<PUsManager>().pusMenuItemArr[0].UpgradePus();
			Get<RecipeManager>().recipeMenuItem[1].UpgradeRecipe();
			Get<StartBoosterManager>().StartWithBooster("3");
			Assert.Equal(99, Data.softCurrency);
			Assert.Equal(1, Data.hardCurrency);
			Assert.Equal(0, Data.propertyLevel);
			Assert.Equal(1, Data.PUsLevel_Arr[0]);
			Assert.Equal(LevelStatus.Unstarted, LM.levelStatus);
		}
	}

	[Fact]
	public void Prices_SuperCallersMultiplyAndKeepTheirBonusAfterARecipeUpgrade()
	{
		using (Game g = new Game(seed: 2, save: NoTutorials + "int\tHardCurrency\t200\nfloat\tSoftCurrency\t200\n"))
		{
			string bonus = null;
			// Refreshes up to 80 times until one card shows a bonus price. That card's regular
			// price is then empty.
			for (int tries = 0; tries < 80 && bonus == null; tries++)
			{
				g.Click("UI/MainMenu/orderGroup/RefreshButton");
				bonus = Enumerable.Range(0, 3).Select(i => Card + i + "/label_BonusPrice").FirstOrDefault(p => Text(p) != "");
			}
			Assert.NotNull(bonus);
			Assert.Equal("", Text(bonus.Replace("Bonus", "Regular")));
			// Reads the number between "$" and the first space and divides it by 10. For example,
			// "$30 each" gives 3, which must be 2, 3 or 5.
			int times = int.Parse(Text(bonus).Substring(1, Text(bonus).IndexOf(' ') - 1)) / 10;
			Assert.Contains(times, new[] { 2, 3, 5 });
			Get<RecipeManager>().recipeMenuItem[0].UpgradeRecipe();
			// After a recipe upgrade, the bonus card keeps its multiple of the new base of 12. For
			// example, 3 times gives "$36 each".
			Assert.Equal("$" + 12 * times + " each", Text(bonus));
		}
	}

	[Fact]
	public void Distance_AddsUpLegsPlacesTheFinishLineAndCapsTheSpeed()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			Order(g, 2, false);
			DistanceManager d = Get<DistanceManager>();
			FinishLine line = (FinishLine)GameObject.Find("FinishLine").GetComponent(typeof(FinishLine));
			// The finish line starts at the first leg's target. Once that many updates have run,
			// it moves to the first leg plus the new target, which equals tarTotalDis.
			int first = d.tarDis;
			Assert.Equal(first, line.transform.position.z);
			for (int i = 0; i < first; i++) d.UpdateDistance();
			Assert.Equal(first + d.tarDis, line.transform.position.z);
			Assert.Equal(first + d.tarDis, d.tarTotalDis);
			Assert.True(line.xLabelArr[2].activeSelf);
			// Ten more targets, for i from 2 to 11, turn on xxLabel 1 while xLabel 2 stays on.
			for (int i = 2; i < 12; i++) LM.GetNewTargetInfo();
			Assert.True(line.xxLabelArr[1].activeSelf && line.xLabelArr[2].activeSelf);
			// After 5000 more updates the speed is at its maximum, and timeScale is held at 1.8.
			for (int i = 0; i < 5000; i++) d.UpdateDistance();
			Assert.True(Get<TimeManager>().isMaxSpeed);
			Assert.Equal(1.8f, Time.timeScale, 3);
		}
	}

	[Fact]
	public void ResultMoney_CountsFoodThenBonusToTheExactCent()
	{
		using (Game g = new Game(save: NoTutorials + AllModes))
		{
			// Three foods at $12.5 make $37.5. The three combo rewards add $11.25, which is 37.5 ×
			// 0.3, for a total of $48.75.
			LM.GetOrderDetail(2, 0, 12.5f, false, false, 1);
			g.Click("UI/BoosterMenu/NoBooster");
			for (int i = 0; i < 3; i++) LM.GetComboReward();
			LM.collectedFood = 3;
			LM.ResetResultMenu();
			LM.StartCoroutine(LM.GetResultFood());
			g.Wait(2);
			Assert.Equal(37.5f, Data.softCurrency);
			LM.StartCoroutine(LM.GetResultBonusReward());
			g.Wait(2);
			Assert.Equal("$11.25", Gui.ResultMenu.menu_BonusMoneyLabel.text);
			Assert.Equal("$48.75", Gui.ResultMenu.menu_TotalMoneyLabel.text);
			Assert.Equal(48.75f, Data.softCurrency);
		}
	}

	[Fact]
	public void Road_EveryRowLeavesALaneOpenAndYoloGetsNoExtraTime()
	{
		using (Game g = new Game(save: NoTutorials + "int\tDynamicRoadTrapInfo\t14\n"))
		{
			RoadTrapPosGroup row = (RoadTrapPosGroup)GameObject.Find("Segment0/Helpers/RoadTrapPosGroups/Row0").GetComponent(typeof(RoadTrapPosGroup));
			// Over 300 freshly generated rows, fewer than 3 blocks are ever active, and
			// SpawnPUs(true, …) never produces an ExtraTime pickup.
			for (int i = 0; i < 300; i++)
			{
				PoolManager.Instance.Reset();
				row.GenerateRoadTraps();
				int blocked = Host.ActiveObjects().Count(go => go.transform.parent != null && go.transform.parent.name == "Block");
				Assert.True(blocked < 3);
				PoolManager.Instance.SpawnPUs(true, Vector3.zero);
				Assert.Null(GameObject.Find("Pools/PUs_ExtraTime_/PUs_ExtraTime_0"));
			}
		}
	}

	[Fact]
	public void SavedValues_AreReloadedAfterARestart()
	{
		// The first Game buys the next character, upgrades power-up 3, buys a property and toggles
		// language and sound. Its save file text is then copied and used to start the second Game.
		string save;
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t1500\nint\tHardCurrency\t20\n"))
		{
			g.Click("UI/MainMenu/CharButton");
			g.Click("UI/CharMenu/Next");
			g.Click("UI/CharMenu/buyButton/buyButton_TrueGroup");
			g.Click("UI/CharMenu/Back");
			Get<PUsManager>().pusMenuItemArr[3].UpgradePus();
			Get<PropertyManager>().BuyProperty();
			g.Click("UI/MainMenu/SettingButton");
			g.Click("UI/SettingMenu/LanguageButton");
			g.Click("UI/SettingMenu/SFXButton");
			save = System.IO.File.ReadAllText(g.prefsPath);
		}
		using (Game g = new Game(save: save))
		{
			// From 1500 coins and 20 gold, 400 and 10 are left after the purchases, and every
			// other change is read back from the save.
			Assert.Equal(400, Data.softCurrency);
			Assert.Equal(10, Data.hardCurrency);
			Assert.Equal(2, Data.playerIndex);
			Assert.Equal(2, P.charIndex);
			Assert.Equal(8.5f, Data.PUsTimer_Arr[3]);
			Assert.Equal(1, Data.propertyLevel);
			Assert.Equal(0, Data.recipeFinishedInfo[1]);
			Assert.Equal(0, AudioListener.volume);
			Assert.Equal("400", Text("UI/HUD/hud_CoinLabel"));
			Assert.Equal("订单", Gui.HUD.hud_Ref_NextOrderIndex.text);
			Assert.False(Shown("UI/Popups/Welcome"));
		}
	}

	/// <summary>
	/// Arr1 with Arr2 refunds 5000, and Arr1 with Arr3 refunds 10000. Arr1 with Arr2 at 0, or any
	/// save without Arr1, refunds nothing. In every case Welcome shows afterwards.
	/// </summary>
	[Theory]
	[InlineData("int\tPropertyInfoArr1\t1\nint\tPropertyInfoArr2\t1\n", 5000)]
	[InlineData("int\tPropertyInfoArr1\t1\nint\tPropertyInfoArr2\t0\nint\tPropertyInfoArr3\t1\n", 10000)]
	[InlineData("int\tPropertyInfoArr1\t1\nint\tPropertyInfoArr2\t0\n", 0)]
	[InlineData("int\tPropertyInfoArr2\t1\nint\tPropertyInfoArr3\t1\n", 0)]
	public void Refund_AddsFiveThousandAndTenThousandForTheOldCartsOnly(string oldSave, int refund)
	{
		using (Game g = new Game(save: oldSave))
		{
			Assert.Equal(refund != 0, Shown("UI/Popups/Refund"));
			if (refund != 0) g.Click("UI/Popups/Refund/OK");
			g.Wait(0.5f);
			Assert.Equal(refund, Data.softCurrency);
			Assert.True(Shown("UI/Popups/Welcome"));
		}
	}
}
