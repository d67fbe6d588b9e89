/*
 * Holds paired on/off objects for each setting in the main and pause menus, plus CN and EN
 * variants for language and for the more-games titles and entries.
 */
using UnityEngine;

[System.Serializable]
public class GUI_SettingMenu
{
    public GameObject mainMenu_BGMOn;
    public GameObject mainMenu_BGMOff;
    public GameObject mainMenu_SFXOn;
    public GameObject mainMenu_SFXOff;
    public GameObject pauseMenu_BGMOn;
    public GameObject pauseMenu_BGMOff;
    public GameObject pauseMenu_SFXOn;
    public GameObject pauseMenu_SFXOff;
    public GameObject mainMenu_ShadowOn;
    public GameObject mainMenu_ShadowOff;
    public GameObject mainMenu_CN;
    public GameObject mainMenu_EN;

    /// <summary>
    /// More-games entries come as CN and EN object pairs.
    /// </summary>
    public GameObject moreGames_TitleCN;
    public GameObject moreGames_TitleEN;
    public GameObject moreGames_WRCN;
    public GameObject moreGames_WREN;
    public GameObject moreGames_PCCN;
    public GameObject moreGames_PCEN;
}
