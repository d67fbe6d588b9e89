/*
 * Holds the tutorial step triggers, the power-up tutorial's name, icon and description widgets,
 * and one trigger per game mode.
 */
using UnityEngine;

[System.Serializable]
public class GUI_Tutorial
{
    public GameObject trigger_Welcome;
    public GameObject trigger_OrderMenu;
    public GameObject trigger_BoosterMenu;
    public GameObject trigger_ControlLR;
    public GameObject trigger_ControlUD;
    public GameObject trigger_IGHUD;
    public GameObject trigger_Rush;
    public GameObject trigger_PUs;
    public UILocalize PUs_Name;
    public UISprite PUs_Icon;
    public UILocalize PUs_Des;

    /// <summary>
    /// One mode trigger each for Marathon, Endless, YOLO and Crazy.
    /// </summary>
    public GameObject modeTrigger_Marathon;
    public GameObject modeTrigger_Endless;
    public GameObject modeTrigger_YOLO;
    public GameObject modeTrigger_Crazy;
}
