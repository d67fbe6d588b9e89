/*
 * Holds the challenge HUD's scene references for GuiManager and has no logic.
 */
using UnityEngine;

[System.Serializable]
public class GUI_Challenge
{
    public GameObject trigger_ChallengeSuccess;
    public UISprite hud_Icon;
    public UILabel hud_DesLabel;
    public UISprite hud_FilledSprite;
    public GameObject hud_SuccessIcon;
}
