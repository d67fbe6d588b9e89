/*
 * Holds the active power-up HUD references: a group object, an icon and a fill sprite.
 */
using UnityEngine;

[System.Serializable]
public class GUI_PUs
{
    public GameObject hud_PUsActiveGroup;
    public UISprite hud_Icon;
    public UISprite hud_FilledSprite;
}
