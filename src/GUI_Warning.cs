/*
 * Holds the two warning triggers, one for IAP and one for reward video.
 */
using UnityEngine;

[System.Serializable]
public class GUI_Warning
{
    public GameObject trigger_IAP;
    public GameObject trigger_RewardVideo;
}
