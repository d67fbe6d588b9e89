/*
 * Serializable holder of end-of-level references for GuiManager: triggers for the finish, revive,
 * result, challenge-success, mode-unlock and rate-game menus, then the labels, sprites and
 * animations those menus show. It has no logic, and its values are assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class GUI_ResultMenu
{
    public GameObject trigger_LevelFinished;
    public GameObject trigger_ReviveMenu;
    public GameObject trigger_ResultMenu;
    public GameObject trigger_ResultMenuButton;
    public GameObject trigger_ChallengeSuccessMenu;
    public GameObject trigger_ModeUnlockMenu;
    public GameObject trigger_RateGameMenu;

    public UILocalize menu_ReviveDesLocalize;
    public UILabel menu_ReviveDisLeftNumLabel;
    public UILabel menu_ReviveNumLabel;
    public UILocalize menu_ModeLabel;
    public UILabel menu_DateLabel;

    /// <summary>
    /// The food, time and bonus rows each pair a money label with its own Animation reference; the
    /// time row also has success and failed icons.
    /// </summary>
    public UISprite menu_FoodIcon;
    public UILabel menu_FoodQuantityLabel;
    public UILabel menu_FoodMoneyLabel;
    public Animation menu_FoodMoneyLabelAnim;
    public GameObject menu_TimeGroup;
    public UILabel menu_TimerLabel;
    public UILabel menu_TimeMoneyLabel;
    public Animation menu_TimeMoneyLabelAnim;
    public GameObject menu_TimeSuccessIcon;
    public GameObject menu_TimeFailedIcon;
    public GameObject menu_BonusGroup;
    public UILabel menu_BonusLabel;
    public UILabel menu_BonusMoneyLabel;
    public Animation menu_BonusMoneyLabelAnim;
    public UISprite menu_ChallengeIcon;
    public UILabel menu_ChallengeDesLabel;
    public UILabel menu_ChallengeTicketLabel;
    public UILabel menu_TotalMoneyLabel;
    public GameObject menu_SuccessIconGroup;
    public GameObject menu_FailedGroup;

    /// <summary>
    /// Rank block: mark icon, type label, a UISlider for progress, current and reward labels with
    /// their animations, and new-record and stamp objects.
    /// </summary>
    public UISprite menu_RankMarkIcon;
    public UILabel menu_RankTypeLabel;
    public UISlider menu_RankSlider;
    public UILabel menu_CurRankLabel;
    public Animation menu_CurRankLabelAnim;
    public UILabel menu_RankRewardLabel;
    public Animation menu_RankRewardLabelAnim;
    public GameObject menu_NewRecordLabel;
    public GameObject menu_RankStamp;
    public UISprite menu_RankIcon;

    /// <summary>
    /// The mode-unlock menu uses localization components for the food and mode names.
    /// </summary>
    public GameObject menu_RankUnlockDesObj;
    public UILocalize menu_RankUnlockDesLocalize;
    public UILocalize menu_ModeUnlockFoodNameLabel;
    public UISprite menu_ModeUnlockFoodIcon;
    public UILocalize menu_ModeUnlockModeLabel;
}
