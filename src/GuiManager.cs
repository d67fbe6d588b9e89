/*
 * MonoBehaviour that gathers the serializable GUI_ groups into one component, so each group
 * appears as its own section in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiManager : MonoBehaviour
{
	public GUI_Tutorial TutorMenu;
	public GUI_MainMenu MainMenu;
    public GUI_HUD HUD;
    public GUI_SettingMenu SettingMenu;
    public GUI_ResultMenu ResultMenu;
    public GUI_Warning Warning;
    public GUI_IAP IAP;
    public GUI_Challenge Challenge;
    public GUI_PUs PUs;
}
