/*
 * The same harness drives the buying menus: characters, power-ups, recipes, properties, order
 * refresh, store, ads and the cheat menu. Each purchase is checked on the Data currency fields, on
 * the PlayerPrefs keys it writes and on the labels and buttons shown afterwards. Both currencies
 * are used: soft currency (coins) and hard currency (gold). Where a test needs a second starting
 * state, it opens a fresh Game with a different save.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>Characters, upgrades, recipes, properties, order refresh, store, ads, share and cheats.</summary>
public class ShopJobTests
{
	/// <summary>
	/// Path prefix shared by every character-menu lookup below.
	/// </summary>
	const string Chars = "UI/CharMenu/";

	[Fact]
	public void Characters_BrowseBuyUpgradeColourAndRevert()
	{
		using (Game g = new Game(save: NoTutorials + "int\tHardCurrency\t40\n"))
		{
			g.Click("UI/MainMenu/CharButton");
			// Next moves from character 1 to "2/8" and previews it at once. Two Previous clicks
			// wrap from 1 to 8.
			g.Click(Chars + "Next");
			Assert.Equal("2/8", Text(Chars + "charIndexLabel"));
			Assert.Equal(2, PlayerCtrl.Instance.charIndex);
			g.Click(Chars + "Previous");
			g.Click(Chars + "Previous");
			Assert.Equal("8/8", Text(Chars + "charIndexLabel"));
			// Back without buying restores the previous character, index 1.
			g.Click(Chars + "Back");
			Assert.Equal(1, PlayerCtrl.Instance.charIndex);
			g.Click("UI/MainMenu/CharButton");
			g.Click(Chars + "Next");
			Assert.False(Shown(Chars + "purchasedGroup"));
			// Buying character 2 costs 10 gold (40 → 30). It selects the character (PlayerIndex
			// 2), marks PlayerInfoArr2 as 1 and hides the buy button.
			g.Click(Chars + "buyButton/buyButton_TrueGroup");
			Assert.False(Shown(Chars + "buyButton"));
			Assert.Equal(30, Data.hardCurrency);
			Assert.Equal(2, PlayerPrefs.GetInt("PlayerIndex"));
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfoArr2"));
			Assert.Equal("10", Text(Chars + "charRushNumLabel"));
			// The upgrade raises the rush value from 10 to 15 for 5 gold (30 → 25).
			g.Click(Chars + "purchasedGroup/upgradeButton/upgradeButton_TrueGroup");
			Assert.Equal("15", Text(Chars + "charRushNumLabel"));
			Assert.Equal(25, Data.hardCurrency);
			// The red slider recolours material 2 at once. SaveColor stores it under
			// CurPlayerColor_2_X, and ResetColor writes back the Data.dftPlayerColor default.
			g.Do("drag UI/CharMenu/slider_R 0.2");
			Assert.Equal(0.2f, Get<CharManager>().charMaterialArr[2].color.r);
			g.Click(Chars + "SaveColor");
			Assert.Equal(0.2f, PlayerPrefs.GetFloat("CurPlayerColor_2_X"));
			g.Click(Chars + "ResetColor");
			Assert.Equal(Data.dftPlayerColor[2].x, PlayerPrefs.GetFloat("CurPlayerColor_2_X"));
		}
	}

	[Fact]
	public void PowerUpUpgrades_CostCoinsAddHalfASecondUpToLevel21()
	{
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t150\n"))
		{
			// The failure message includes the screen dump and the output log to help diagnose a
			// missing icon.
			Assert.True(Shown("UI/MainMenu/newIcon_BoosterButton"), g.Screen() + g.output);
			g.Click("UI/MainMenu/PowerUpButton");
			Assert.Equal("8s", Text("UI/PowerUpMenu/Item2/secLabelGroup/curSecLabel"));
			// The first upgrade costs 100 of the 150 coins and adds 0.5 s (8s → 8.5s). The next
			// price of 200 is above the 50 coins left, so the null button replaces the upgrade
			// button and the new icon goes away.
			g.Click("UI/PowerUpMenu/Item2/upgradeButton");
			Assert.Equal(50, Data.softCurrency);
			Assert.Equal(2, PlayerPrefs.GetInt("PUsLevel_Index2"));
			Assert.Equal("8.5s", Text("UI/PowerUpMenu/Item2/secLabelGroup/curSecLabel"));
			Assert.Equal("200", Text("UI/PowerUpMenu/Item2/nullButton/Price"));
			Assert.False(Shown("UI/PowerUpMenu/Item2/upgradeButton"));
			Assert.False(Shown("UI/MainMenu/newIcon_BoosterButton"));
		}
		// Level 21 gives 18 s, which fits 8 s at level 1 plus 0.5 s for each of 20 further levels.
		// At that level only the max button remains.
		using (Game g = new Game(save: NoTutorials + "int\tPUsLevel_Index2\t21\n"))
		{
			Assert.Equal(18, Data.PUsTimer_Arr[2]);
			g.Click("UI/MainMenu/PowerUpButton");
			Assert.Equal("18s", Text("UI/PowerUpMenu/Item2/maxButton/maxSecLabel"));
			Assert.False(Shown("UI/PowerUpMenu/Item2/secLabelGroup") || Shown("UI/PowerUpMenu/Item2/nullButton"));
		}
	}

	[Fact]
	public void Recipes_UpgradeRaisesThePriceTheOrderCardsShow()
	{
		// The upgrade takes 200 of the 250 coins, leaving 50. The new $12 price shows both in the
		// recipe menu and on the main-menu order card.
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t250\n"))
		{
			g.Click("UI/MainMenu/RecipeButton");
			Assert.True(Shown("UI/RecipeMenu/Recipe1/lockedGroup"));
			g.Click("UI/RecipeMenu/Recipe0/upgradeButton");
			Assert.Equal(50, Data.softCurrency);
			Assert.Equal("$12", Text("UI/RecipeMenu/Recipe0/curPriceLabel"));
			Assert.Equal("$12 each", Text("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/label_Price"));
			Assert.Equal(2, PlayerPrefs.GetInt("RecipeLevel0"));
		}
		// At recipe level 10 the max button is shown and the upgrade price label is empty.
		using (Game g = new Game(save: NoTutorials + "int\tRecipeLevel0\t10\n"))
		{
			g.Click("UI/MainMenu/RecipeButton");
			Assert.True(Shown("UI/RecipeMenu/Recipe0/maxButton"));
			Assert.Equal("", Text("UI/RecipeMenu/Recipe0/upgradePriceLabel"));
		}
	}

	[Fact]
	public void Properties_BuyingTheNextUnlocksItsFood()
	{
		// Recipe 0's finished info of 4 plus 1500 coins shows the cart's new icon, with the Burger
		// card still locked. The $1000 property leaves 500 coins, writes RecipeFinishedInfo1 as 0,
		// unlocks the card and names Taco as next.
		using (Game g = new Game(save: NoTutorials + "float\tSoftCurrency\t1500\nint\tRecipeFinishedInfo0\t4\n"))
		{
			Assert.True(Shown("UI/MainMenu/newIcon_CartButton"));
			Assert.True(Shown("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/lockedGroup"));
			Assert.Equal("Burger", Text("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/nameLabel"));
			g.Click("UI/MainMenu/CartButton");
			Assert.Equal("$1000", Text("UI/PropertyMenu/priceLabel"));
			g.Click("UI/PropertyMenu/buyButton");
			Assert.Equal(500, Data.softCurrency);
			Assert.Equal(1, PlayerPrefs.GetInt("PropertyLevel"));
			Assert.Equal(0, PlayerPrefs.GetInt("RecipeFinishedInfo1"));
			Assert.True(Shown("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/unlockedGroup"));
			Assert.False(Shown("UI/MainMenu/orderGroup/ordersPortraitGroup/QuestCard/lockedGroup"));
			Assert.Equal("Taco", Text("UI/PropertyMenu/nextNameLabel"));
		}
	}

	[Fact]
	public void RefreshOrders_CostsTwoGold()
	{
		// Refreshing costs 2 of the 3 gold. The 1 left is below the cost, so RefreshButtonNull
		// replaces the button. The change is detected by joining the three card type labels.
		using (Game g = new Game(save: NoTutorials + "int\tHardCurrency\t3\nint\tRecipeFinishedInfo0\t4\nint\tPropertyLevel\t1\n"))
		{
			string before = Text(Card + "0/typeLabelLocalize") + Text(Card + "1/typeLabelLocalize") + Text(Card + "2/typeLabelLocalize");
			g.Click("UI/MainMenu/orderGroup/RefreshButton");
			Assert.Equal(1, Data.hardCurrency);
			Assert.NotEqual(before, Text(Card + "0/typeLabelLocalize") + Text(Card + "1/typeLabelLocalize") + Text(Card + "2/typeLabelLocalize"));
			Assert.False(Shown("UI/MainMenu/orderGroup/RefreshButton"));
			Assert.True(Shown("UI/MainMenu/orderGroup/RefreshButtonNull"));
			for (int i = 0; i < 3; i++)
			{
				// Each card's name label must equal the localized text of its key. The record
				// label shows exactly when the type key compares at or after "OrderType_2".
				OrderRandomItem card = Get<OrderManager>().randomItemArr[i];
				Assert.Equal(Localization.Get(card.nameLabel.key), Text(Card + i + "/nameLabel"));
				Assert.Equal(card.typeLabelLocalize.key.CompareTo("OrderType_2") >= 0, Shown(Card + i + "/recordGroup/recordLabel"));
			}
		}
	}

	[Fact]
	public void Store_AnswersUnpaidWithAWarningAndPaysOnlyWhenATestSetsIt()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			// An unpaid purchase shows a warning and adds nothing. After SetPaidForTest(true), the
			// gold pack adds 7500 gold, shows a notification and logs analytics with a dot in the
			// price.
			g.Click("UI/MainMenu/StoreButton");
			g.Click("UI/StoreMenu/IapCoinPack0_99");
			Assert.True(Shown("UI/Popups/WarningStore"));
			Assert.Equal(0, Data.softCurrency);
			((IapManager)GameObject.Find("ManagersGroup/IapManager").GetComponent(typeof(IapManager))).SetPaidForTest(true);
			g.Click("UI/StoreMenu/IapGoldPack4_99");
			g.Wait(0.2f);
			Assert.Equal(7500, Data.hardCurrency);
			Assert.Equal("You got gold 7500", Text("UI/HUD/notificationObj/notificationDesLabel"));
			Assert.Contains("store analytics: IapGoldPack4.99", g.output.ToString());
		}
	}

	[Fact]
	public void Ads_RewardCoinsGoldOrTimeAndWarnWhenNoVideo()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			// A coin video gives 50 coins after 0.1 s, and a gold video gives 5 gold.
			g.Click("UI/MainMenu/VideoCoinButton");
			g.Wait(0.1f);
			Assert.Equal(50, Data.softCurrency);
			Assert.Equal("You got coins 50", Text("UI/HUD/notificationObj/notificationDesLabel"));
			g.Click("UI/MainMenu/VideoGoldButton");
			Assert.Equal(5, Data.hardCurrency);
			g.StartQuest();
			g.Wait(1);
			// The time reward keeps the level Started and adds at least 9 seconds to what was
			// left.
			int left = Get<TimeManager>().GetTimeLeft();
			g.Click("UI/GameHUD/hud_RewardVideo_Time");
			Assert.Equal(LevelStatus.Started, LM.levelStatus);
			Assert.True(Get<TimeManager>().GetTimeLeft() >= left + 9);
			((Fang_UnityADsManager)GameObject.Find("ManagersGroup/ADsManager").GetComponent(typeof(Fang_UnityADsManager))).hasAds = false;
			g.Do("pause");
			g.Click("UI/Popups/Pause/Home");
			g.Click("UI/MainMenu/VideoCoinButton");
			Assert.True(Shown("UI/Popups/WarningVideo"));
			Assert.False(g.output.ToString().Contains("ad: interstitial"));
			((Fang_UnityADsManager)GameObject.Find("ManagersGroup/ADsManager").GetComponent(typeof(Fang_UnityADsManager))).hasAds = true;
			LM.Get_Interstitial();
			g.StartQuest();
			g.Do("pause");
			g.Click("UI/Popups/Pause/Home");
			Assert.Contains("ad: interstitial", g.output.ToString());
		}
	}

	[Fact]
	public void Cheat_SecretSequenceOpensMenuThatNeverGoesBelowZero()
	{
		using (Game g = new Game(save: NoTutorials))
		{
			// The exact sequence is 1, 1, 1, 2, 2, 3 and then CheatOpen. The adds give 1000 coins
			// and 10 gold.
			foreach (string b in new[] { "CheatButton1", "CheatButton1", "CheatButton1", "CheatButton2", "CheatButton2", "CheatButton3", "CheatOpen" })
				g.Click("UI/MainMenu/" + b);
			g.Click("UI/cheatMenu/AddSoftCurrency");
			g.Click("UI/cheatMenu/AddHardCurrency");
			Assert.Equal(1000, Data.softCurrency);
			Assert.Equal(10, Data.hardCurrency);
			// Subtracting more than is held stops at 0 instead of going negative.
			g.Do("click LevelManager SubSoftCurrency 5000", "click LevelManager SubHardCurrency 50");
			Assert.Equal(0, Data.softCurrency);
			Assert.Equal(0, Data.hardCurrency);
			g.Click("UI/cheatMenu/Close");
			// After Close, a partial sequence followed by CheatOpen leaves the menu closed.
			g.Click("UI/MainMenu/CheatButton2");
			g.Click("UI/MainMenu/CheatOpen");
			Assert.False(Shown("UI/cheatMenu"));
		}
	}
}
