/*
 * Forwards trigger contacts to the shared PlayerCtrl instance, treating side contacts as wall hits
 * and front contacts as damage.
 */
using UnityEngine;

[System.Serializable]
public enum DetectorSide { Front, Side }

[System.Serializable]
public class SideDetector : MonoBehaviour {
    public DetectorSide side = DetectorSide.Front;
    /// <summary>
    /// The hurt coroutine runs on this detector, so it stops if the detector is disabled or
    /// destroyed.
    /// </summary>
    public void OnTriggerEnter(Collider hit) {
        if (side == DetectorSide.Side)
            PlayerCtrl.Instance.HitSideWall();
        else
            StartCoroutine(PlayerCtrl.Instance.GetHurt());
    }
    /// <summary>
    /// Only side contact repeats while the overlap lasts; front damage fires once on entry.
    /// </summary>
    public void OnTriggerStay(Collider hit) {
        if (side == DetectorSide.Side)
            PlayerCtrl.Instance.HitSideWall();
    }
}
