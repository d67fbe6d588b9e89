/*
 * Tests what happens during a run: recycling road segments, collecting, power-ups, getting hurt,
 * distance per mode, the timer, pause and revive. Most tests start a quest, let Game.Play or plain
 * Wait advance time, and set up exact cases by resetting PoolManager and spawning objects next to
 * the runner. Hits are detected from the "trigger_EfxHurt" text in the captured console output, so
 * a test clears that output before waiting for a second hit. Several tests open a second Game with
 * a different mode or character in the save, to compare outcomes.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The jobs of a run: road, collecting, power-ups, hurt, distance, timer, pause, revive.</summary>
public class RunJobTests2
{
	static PlayerCtrl P { get { return PlayerCtrl.Instance; } }

	/// <summary>
	/// True when an active object sits in a pool whose name starts with the prefix, directly under
	/// the object named Pools.
	/// </summary>
	static bool AnyActive(string poolPrefix)
	{
		return Host.ActiveObjects().Any(go => go.transform.parent != null && go.transform.parent.name.StartsWith(poolPrefix) && go.transform.parent.parent != null && go.transform.parent.parent.name == "Pools");
	}

	[Fact]
	public void Road_RecyclesSegmentsAndFillsTrapsIngredientsPowerUpsAndDynamicTraps()
	{
		using (Game g = new Game(save: NoTutorials + "int\tDynamicRoadTrapInfo\t14\n"))
		{
			g.StartQuest();
			// Forty seconds of dodging play must push some segment past z 500 and fill the road
			// with each kind of pooled object.
			g.Play(40);
			float far = Enumerable.Range(0, 6).Max(i => GameObject.Find("Segment" + i).transform.position.z);
			Assert.True(far > 500, "segments ahead: " + far);
			Assert.True(AnyActive("Block") || AnyActive("Through"));
			Assert.True(AnyActive("Food0_"));
			Assert.True(AnyActive("PUs_"));
			Assert.True(AnyActive("Dynamic"));
		}
	}

	[Fact]
	public void Vehicle_LeftBehindIsHiddenAndHitsOnItsNextUseAndTheFinishLineFollowsTheRunner()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			g.StartQuest();
			g.Wait(1);
			Transform line = GameObject.Find("FinishLine").transform;
			g.Do("jump");
			g.Wait(0.3f);
			// The finish line rises with the runner during a jump.
			Assert.True(line.position.y > 0.3f);
			PoolManager pm = PoolManager.Instance;
			GameObject car = pm.roadTrap_Dynamic[0].trans[0].gameObject;
			pm.Reset();
			// The first dynamic trap spawns 20 ahead. The runner dodges it until it goes inactive,
			// and no hurt may be logged.
			pm.Spawn(pm.roadTrap_Dynamic[0], P.transform.position + new Vector3(0, 0, 20), false);
			for (int i = 0; i < 100 && car.activeSelf; i++) g.Play(0.1f);
			Assert.False(car.activeSelf);
			Assert.DoesNotContain("trigger_EfxHurt", g.output.ToString());
			pm.Reset();
			float ahead = P.transform.position.z + 20;
			// The second spawn sits in the runner's lane at y 0 and is hit. It then ends up behind
			// its spawn point with its collider off.
			pm.Spawn(pm.roadTrap_Dynamic[0], new Vector3(P.transform.position.x, 0, ahead), false);
			Assert.True(RunIntoTrap(g));
			Assert.True(car.transform.position.z < ahead);
			Assert.False(car.transform.Find("Car/Collider").gameObject.activeSelf);
		}
	}

	[Fact]
	public void Collect_CountsFoodFillsTheBarGrowsTheBackpackAndDoubles()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			g.StartQuest();
			g.Wait(1.5f);
			PoolManager pm = PoolManager.Instance;
			pm.Reset();
			// Chooses which Through trap instance spawns 6 ahead. Sliding under it collects 2
			// ingredients.
			pm.roadTrap_Through.curIndex = 1;
			pm.Spawn(pm.roadTrap_Through, P.transform.position + new Vector3(0, 0, 6), true);
			g.Do("slide");
			g.Wait(0.6f);
			Assert.Equal(2, LM.GetTotalCollectIngredient());
			pm.Reset();
			GameObject food = pm.Spawn(pm.collectObjArr[0], P.transform.position + new Vector3(30, 0, 0), false).gameObject;
			// The food lies 30 units to the side, and it is triggered twice but counts once,
			// making 3.
			food.SendMessage("OnTriggerEnter");
			food.SendMessage("OnTriggerEnter");
			g.Wait(0.5f);
			Assert.Equal(3, LM.GetTotalCollectIngredient());
			g.Play(20);
			Assert.True(LM.GetTotalCollectIngredient() > 0);
			Assert.Equal(LM.collectedFood.ToString(), Text("UI/GameHUD/hud_CollectedFoodLabel"));
			// The bar shows the leftover ingredients over 5.
			Assert.Equal(LM.collectedIngredient / 5f, GameObject.Find("UI/GameHUD/hud_CollectFoodFill").GetComponent<UISprite>().fillAmount, 3);
			Assert.True(P.backpackScaleTrans.localScale.x > 0.8f);
			int before = LM.GetTotalCollectIngredient();
			P.GetCollectObj(0);
			Assert.Equal(before + 1, LM.GetTotalCollectIngredient());
			// With the double active, one collect adds 2.
			P.gameObject.SendMessage("GetCoinX2");
			P.GetCollectObj(0);
			Assert.Equal(before + 3, LM.GetTotalCollectIngredient());
		}
		// With character 7 owned and chosen, a single collect counts 2.
		using (Game g = new Game(save: NoTutorials + "int\tPlayerIndex\t7\nint\tPlayerInfoArr7\t1\n"))
		{
			g.StartQuest();
			g.Wait(1);
			P.GetCollectObj(0);
			Assert.Equal(2, LM.GetTotalCollectIngredient());
		}
	}

	/// <summary>
	/// Waits 0.3 s to reach the pickup, then plays one short step so any tutorial popup it opened
	/// is closed.
	/// </summary>
	static void PickUp(Game g, PowerUPsType type)
	{
		PlacePickup(type);
		g.Wait(0.3f);
		g.Play(0.05f);
	}

	[Fact]
	public void PowerUps_EachWorksOneAtATimeWithTimerAndWarning()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			g.StartQuest();
			g.Play(2);
			string time = Text("UI/GameHUD/hud_LifeTimerGroup/hud_LifeTimerLabel");
			PickUp(g, PowerUPsType.ExtraTime);
			Assert.Equal("+10s", Text("UI/GameHUD/hud_BonusTimeLabelObj/hud_BonusTimeLabel"));
			// Plain Wait leaves the magnet's first-use tutorial open and the run paused. The Play
			// that follows closes it.
			PlacePickup(PowerUPsType.Magnet);
			g.Wait(0.3f);
			Assert.True(Shown("UI/Popups/TutorPUs"));
			Assert.Equal(LevelStatus.Paused, LM.levelStatus);
			Assert.Equal("Magnet", Text("UI/Popups/TutorPUs/PUs_Name"));
			g.Play(0.1f);
			Assert.Equal("PUsIcon_2", GameObject.Find("UI/GameHUD/hud_Icon").GetComponent<UISprite>().spriteName);
			Assert.True(P.magnet.activeSelf);
			// The skateboard replaces the magnet. Its warning shows after 6.5 s, and it is gone 2
			// s later.
			PickUp(g, PowerUPsType.Skateboard);
			Assert.False(P.magnet.activeSelf);
			Assert.True(P.skiboard.activeSelf);
			g.Play(6.5f);
			Assert.True(P.PUsWarning.activeSelf);
			g.Play(2);
			Assert.False(P.skiboard.activeSelf);
			Assert.False(Shown("UI/GameHUD/hud_PUsActiveGroup"));
			PickUp(g, PowerUPsType.CoinX2);
			Assert.True(Shown("UI/GameHUD/hud_PUsActiveGroup"), g.Screen() + g.output);
			PickUp(g, PowerUPsType.SuperJump);
			Assert.True(P.shoesArr[0].activeSelf);
			PickUp(g, PowerUPsType.Motocycle);
			Assert.True(P.motocycle.activeSelf);
			Assert.False(P.shoesArr[0].activeSelf);
			// Fever lifts the runner to y ≥ 99. After 8 s no fever collectible is left active
			// behind the camera, and after 8 s more the run is back to Started near the ground.
			PickUp(g, PowerUPsType.Fever);
			Assert.Equal(LevelStatus.Fever, LM.levelStatus);
			Assert.True(P.transform.position.y >= 99);
			FeverFlatManager fever = (FeverFlatManager)GameObject.Find("FeverFlat").GetComponent(typeof(FeverFlatManager));
			g.Play(8);
			Assert.DoesNotContain(fever.collectFeverObjArr, c => c.gameObject.activeSelf && c.transform.position.z < Camera.main.transform.position.z);
			g.Play(8);
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.True(P.transform.position.y < 10);
			PickUp(g, PowerUPsType.RandomPUs);
			Assert.Contains("PUsIcon_", GameObject.Find("UI/GameHUD/hud_Icon").GetComponent<UISprite>().spriteName);
		}
	}

	/// <summary>Runs without dodging until the runner is hurt; returns whether it was.</summary>
	static bool RunIntoTrap(Game g)
	{
		// Up to 1200 frames of 1/60 s, which is 20 s, with no dodging. The output is not cleared
		// here, so an earlier hit still counts unless the caller clears it.
		for (int i = 0; i < 1200 && !g.output.ToString().Contains("trigger_EfxHurt"); i++) g.Play(1 / 60f, false);
		return g.output.ToString().Contains("trigger_EfxHurt");
	}

	[Fact]
	public void Hurt_LosesIngredientsAndBouncesYoloEndsCrazyLosesFuel()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			g.StartQuest();
			g.Wait(1.5f);
			P.GetCollectObj(0);
			Assert.True(RunIntoTrap(g));
			// Position at the hit. It must be smaller 0.2 s later, because the runner is pushed
			// back.
			float z = P.transform.position.z;
			Assert.Equal(0, LM.collectedIngredient);
			g.Wait(0.2f);
			Assert.True(P.transform.position.z < z);
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
		}
		using (Game g = new Game(save: NoTutorials + Yolo))
		{
			g.StartQuest();
			Assert.True(RunIntoTrap(g));
			g.Wait(0.1f);
			Assert.Equal(LevelStatus.Finished, LM.levelStatus);
			Assert.Equal("Game over", Text("UI/GameHUD/hud_FinishedLabel"));
		}
		// In Crazy the first hit drops fuel from 100% to 25%, and a second hit ends the run.
		using (Game g = new Game(save: NoTutorials + "int\tTutorCrazy\t1\nint\tRecipeFinishedInfo0\t4\n"))
		{
			g.StartRandom("Crazy");
			Assert.Equal("100%", Text("UI/GameHUD/hud_GasBarGroup/hud_GasBarNum"));
			Assert.True(RunIntoTrap(g));
			Assert.Equal("25%", Text("UI/GameHUD/hud_GasBarGroup/hud_GasBarNum"));
			// Cleared so the second RunIntoTrap waits for a new hit.
			g.output.GetStringBuilder().Clear();
			g.Wait(1);
			Assert.True(RunIntoTrap(g));
			g.Wait(0.1f);
			Assert.Equal(LevelStatus.Finished, LM.levelStatus);
		}
	}

	[Fact]
	public void Distance_DeliversPerModeWithMarathonLegsAndEndlessBonus()
	{
		// This save shows "Order 1/3" and then "Order 2/3" once the first leg is run, with the
		// targets summed and time sped up. The run must end successfully at exactly the total
		// distance.
		using (Game g = new Game(save: NoTutorials + "int\tTutorMarathon\t1\nint\tRecipeFinishedInfo0\t1\n"))
		{
			g.StartQuest();
			DistanceManager d = Get<DistanceManager>();
			int firstLeg = d.tarDis;
			Assert.Equal("Order 1/3", Text("UI/GameHUD/hud_OrderIndexLabel"));
			for (int i = 0; i < 400 && d.curDis < firstLeg; i++) g.Play(0.5f);
			Assert.Equal("Order 2/3", Text("UI/GameHUD/hud_OrderIndexLabel"));
			Assert.Equal(firstLeg + d.tarDis, d.tarTotalDis);
			Assert.Equal(d.curDis + "m", Text("UI/GameHUD/hud_TotalDisLabelObj/hud_TotalDisLabel"));
			Assert.True(Time.timeScale > 1);
			for (int i = 0; i < 800 && LM.levelStatus != LevelStatus.Finished; i++) g.Play(0.5f);
			Assert.True(LM.isLevelSuccess);
			Assert.Equal(d.tarTotalDis, d.curDis);
		}
		// This save shows a "+10%" reward and "Order 2" after the first leg.
		using (Game g = new Game(save: NoTutorials + "int\tTutorEndless\t1\nint\tRecipeFinishedInfo0\t2\n"))
		{
			g.StartQuest();
			DistanceManager d = Get<DistanceManager>();
			int firstLeg = d.tarDis;
			for (int i = 0; i < 400 && d.curDis < firstLeg; i++) g.Play(0.5f);
			Assert.Equal("+10%", Text("UI/GameHUD/hud_RequestResultGroup/hud_RequestResultReward"));
			Assert.Equal("Order 2", Text("UI/GameHUD/hud_OrderIndexLabel"));
			// The next order adds (int)(tarDis × 0.145) seconds. For example, a 300 m leg gives
			// 43.5, shown as "Time +43s".
			Assert.Equal("Time +" + (int)(d.tarDis * 0.145f) + "s", Text("UI/GameHUD/hud_NextOrderGroup/hud_NextOrderTime"));
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			g.Do("pause");
			g.Click("UI/Popups/Pause/Home");
			g.Click("UI/MainMenu/PhoneButton");
			// Going home from pause and taking an Arcade order shows the life timer and hides the
			// distance label.
			g.StartRandom("Arcade");
			g.Click("UI/BoosterMenu/NoBooster");
			Assert.True(Shown("UI/GameHUD/hud_LifeTimerGroup"));
			Assert.False(Shown("UI/GameHUD/hud_TotalDisLabelObj"));
		}
	}

	[Fact]
	public void Timer_HurriesUnderTenSecondsAndTimesUpPerMode()
	{
		using (Game g = new Game(save: NoTutorials + Yolo))
		{
			g.StartRandom("Arcade");
			g.Click("UI/BoosterMenu/NoBooster");
			int left = Get<TimeManager>().GetTimeLeft();
			// Plays until 8 s remain, which brings up "Hurry up!", then lets time run out. The
			// result is not a success, and "back" during Finished changes nothing.
			g.Play(left - 8, false);
			Assert.Equal("Hurry up!", Text("UI/GameHUD/hud_LifeTimerGroup/hud_HurryUpLabel"));
			g.RunUntilFinished();
			Assert.Equal("00:00", Text("UI/GameHUD/hud_LifeTimerGroup/hud_LifeTimerLabel"));
			Assert.Equal("Time's up!", Text("UI/GameHUD/hud_FinishedLabel"));
			Assert.False(LM.isLevelSuccess);
			g.Do("back");
			Assert.Equal(LevelStatus.Finished, LM.levelStatus);
			g.Wait(2.5f);
			Assert.False(Shown("UI/GameHUD/hud_FinishedLabel"));
			g.WaitFor("UI/ResultMenu/Buttons");
			g.Click("UI/ResultMenu/Buttons/Back");
			g.Click("UI/MainMenu/PhoneButton");
			g.StartRandom("YOLO");
			g.Click("UI/BoosterMenu/NoBooster");
			// A YOLO order shows no hurry text.
			Assert.DoesNotContain("Hurry up!", g.Screen());
		}
		using (Game g = new Game(save: NoTutorials + "int\tTutorEndless\t1\nint\tRecipeFinishedInfo0\t2\n"))
		{
			g.StartQuest();
			// In this mode, running out of time counts as success.
			g.Play(Get<TimeManager>().GetTimeLeft() + 2, false);
			Assert.Equal(LevelStatus.Finished, LM.levelStatus);
			Assert.True(LM.isLevelSuccess);
		}
	}

	[Fact]
	public void Pause_ByButtonOrBackgroundAndResume()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			g.StartQuest();
			g.Wait(2);
			g.Do("pause");
			Assert.Equal(LevelStatus.Paused, LM.levelStatus);
			g.Click("UI/Popups/Pause/Music");
			g.Click("UI/Popups/Pause/Sound");
			Assert.True(Shown("UI/Popups/Pause"));
			// Position taken while paused. It must not change over 1 s, and must grow after
			// Resume.
			float z = P.transform.position.z;
			g.Wait(1);
			Assert.Equal(z, P.transform.position.z);
			g.Click("UI/Popups/Pause/Resume");
			g.Wait(1);
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.True(P.transform.position.z > z);
			g.Do("background");
			Assert.Equal(LevelStatus.Paused, LM.levelStatus);
			g.Do("foreground", "back");
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			// Each "back" toggles the run, first to Paused, then back to Started.
			for (int i = 0; i < 4; i++)
			{
				g.Do("back");
				Assert.Equal(i % 2 == 0 ? LevelStatus.Paused : LevelStatus.Started, LM.levelStatus);
			}
		}
	}

	[Fact]
	public void Revive_PastHundredMetresForGoldContinuesTheRun()
	{
		using (Game g = new Game(save: NoTutorials + Yolo + "int\tHardCurrency\t10\n"))
		{
			g.StartQuest();
			DistanceManager d = Get<DistanceManager>();
			// Runs past 100 m with 10 gold, then gets hurt. Three seconds later the revive popup
			// offers a price of 2 and shows 500 minus the distance run.
			for (int i = 0; i < 100 && d.curDis <= 100; i++) g.Play(0.5f);
			Assert.True(RunIntoTrap(g));
			g.Wait(3);
			Assert.True(Shown("UI/Popups/Revive"));
			Assert.Equal("2", Text("UI/Popups/Revive/menu_ReviveNumLabel"));
			Assert.Equal((500 - d.curDis) + "m", Text("UI/Popups/Revive/menu_ReviveDisLeftNumLabel"));
			g.Click("UI/Popups/Revive/Revive");
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.True(Shown("UI/GameHUD/hud_PauseButton"));
			// The first revive leaves 8 gold. The next offer costs 4, and NoThanks leads to the
			// result menu.
			Assert.Equal(8, Data.hardCurrency);
			g.output.GetStringBuilder().Clear();
			Assert.True(RunIntoTrap(g));
			g.Wait(3);
			Assert.Equal("4", Text("UI/Popups/Revive/menu_ReviveNumLabel"));
			g.Click("UI/Popups/Revive/NoThanks");
			g.Wait(1);
			Assert.True(Shown("UI/ResultMenu"));
		}
	}
}
