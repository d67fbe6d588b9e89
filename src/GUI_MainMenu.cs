/*
 * Serializable holder of main-menu references for GuiManager: the refund prompt, the new-version
 * screen, the new-content badges on menu buttons, and the phone-cracked menu with its rebooting
 * fill.
 */
using UnityEngine;

[System.Serializable]
public class GUI_MainMenu
{
    public GameObject trigger_Refund;
    public UILabel menu_RefundNum;

    public GameObject trigger_NewVersionScreen;

    public GameObject newIcon_CharButton;
    public GameObject newIcon_CartButton;
    public GameObject newIcon_BoosterButton;
    public GameObject newIcon_RecipeButton;

    public GameObject newIcon_Video;

    /// <summary>
    /// Each video button has two badge objects, one per state, named Buffer and Ready.
    /// </summary>
    public GameObject newIcon_Video_CashButton_Buffer;
    public GameObject newIcon_Video_CashButton_Ready;

    public GameObject newIcon_Video_GoldButton_Buffer;
    public GameObject newIcon_Video_GoldButton_Ready;

    public GameObject phoneCrackedMenu;
    public UISprite rebootingFill;
    public GameObject rebootingFillGroup;
    public UILocalize rebootingTutorLabel;
    public GameObject phoneFixedOKButton;

    public GameObject orderGroup;

}
