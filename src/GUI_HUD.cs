/*
 * Groups the in-game HUD's scene references into one serializable block, so GuiManager can show
 * them as a single inspector section; it holds only references and no logic.
 */
using UnityEngine;

[System.Serializable]
public class GUI_HUD
{
    public GameObject trigger_MainMenu;
    public GameObject trigger_EfxHurt;
    public GameObject trigger_RushBarFull;
    public GameObject trigger_FeverFlash;
    public GameObject trigger_BoosterMenu;
    public GameObject trigger_StartGame;
    /// <summary>
    /// Unity stores inspector assignments by field name, so renaming a field here, this one
    /// included, would drop the reference already assigned in the scene.
    /// </summary>
    public GameObject trigger_dRadTrapUnlockMenu;
    public UISprite dRoadTrapUnlockIcon;
    public GameObject heavyFogWarning;
    public ParticleSystem onScreenMudEfx;
    public ParticleSystem onScreenGhostEfx;
    public UIPlayTween startupSpeedButtonTween;

    public GameObject hud_RewardVideo_Time;
    public GameObject hud_RushEfx;

    public GameObject hud_PauseButton;
    public UILabel hud_CoinLabel;
    public UILabel hud_GoldLabel;

    public UISprite hud_IGMFoodSprite;
    public Animation hud_IGMFoodSpriteAnim;
    public UILabel hud_CollectedFoodLabel;
    public UISprite hud_CollectFoodFill;

    public GameObject hud_RushBarGroup;
    public UISprite hud_RushBarFilled;
    public UILocalize hud_RushLabelLocalize;
    public GameObject hud_RushIcon;
    public GameObject hud_RushIconFull;

    /// <summary>
    /// Gas bar: a container object, a fill sprite and a numeric label, laid out like the rush bar
    /// group above.
    /// </summary>
    public GameObject hud_GasBarGroup;
    public UISprite hud_GasBarFilled;
    public UILabel hud_GasBarNum;

    public GameObject hud_LifeTimerGroup;
    public UILabel hud_LifeTimerLabel;
    public UISprite hud_LifeTimerFG;

    public UILabel hud_DisTarLabel;
    public UILabel hud_OrderIndexLabel;
    public GameObject hud_TotalDisLabelObj;
    public UILabel hud_TotalDisLabel;
    public UILocalize hud_IGModeLabelLocalize;
    public UILabel hud_IGModeLabel;
    public GameObject trigger_StartUpSpeedOut;
    public GameObject hud_BonusTimeLabelObj;
    public UILabel hud_BonusTimeLabel;
    public GameObject hud_CoinX2LabelObj;
    /// <summary>
    /// Array lengths here are set in the inspector, not in code.
    /// </summary>
    public Color[] orderModeColor;

    public GameObject hud_StartUpModeGroup;
    public UISprite[] hud_StartUpSpriteArr;
    public UILocalize hud_StartUpModeLabel;

    public UILabel hud_PauseModeLabel;
    public UILocalize hud_PauseModeLabelLocalize;

    public GameObject hud_HurryUpLabel;

    public GameObject hud_FinishedLabel;
    public UILocalize hud_FinishedLabelLocalize;

    public GameObject hud_RequestResultGroup;
    public UILabel hud_RequestResultReward;

    public UILabel hud_Ref_NextOrderIndex;
    public UILabel hud_Ref_NextOrderTime;
    public UILabel hud_Ref_NextOrderSecond;

    /// <summary>
    /// Next-order display: a container, a separate Transform for that widget and labels for
    /// distance and time.
    /// </summary>
    public GameObject hud_NextOrderGroup;
    public Transform hud_NextOrderTrans;
    public UILabel hud_NextOrderDis;
    public UILabel hud_NextOrderTime;

    /// <summary>
    /// Notification popup with a plain label and a localization component for its text.
    /// </summary>
    public GameObject notificationObj;
    public UILabel notificationDesLabel;
    public UILocalize notificationDesLabelKey;
}
