/// <summary>
/// Keeps its child objects hidden. On entry it reveals them with a sound only if they are not
/// already shown, dynamicRoadTrapInfo is not -1, and a 1-in-3 roll succeeds.
/// </summary>
public class Trigger_Vehicle : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] child_Arr;
    public UnityEngine.AudioSource sfx;
    public virtual void Awake()
    {
        for (int i = 0; i < child_Arr.Length; i++) child_Arr[i].SetActive(false);
    }

    public virtual void OnTriggerEnter()
    {
        if (child_Arr[0].activeInHierarchy || Database.Instance.dynamicRoadTrapInfo == -1 || UnityEngine.Random.Range(0, 3) != 0) return;
        for (int i = 0; i < child_Arr.Length; i++) child_Arr[i].SetActive(true);
        sfx.Play();
    }
}
