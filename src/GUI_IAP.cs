/*
 * Wraps the one IAP waiting-mask reference as its own GuiManager inspector section.
 */
using UnityEngine;

[System.Serializable]
public class GUI_IAP
{
    public GameObject menu_IapWaittingMask;
}
