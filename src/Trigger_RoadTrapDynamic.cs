/// <summary>
/// Keeps its child objects hidden until something enters the trigger. After a random delay of 0 to
/// 0.3 seconds it shows them all and plays the sound. Because the first child's active state is
/// checked on entry, entering again while they are shown does nothing.
/// </summary>
public class Trigger_RoadTrapDynamic : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] child_Arr;
    public UnityEngine.AudioSource sfx;
    public virtual void Awake()
    {
        for (int i = 0; i < child_Arr.Length; i++) child_Arr[i].SetActive(false);
    }

    public virtual System.Collections.IEnumerator OnTriggerEnter()
    {
        if (child_Arr[0].activeInHierarchy) yield break;
        float yieldTime = UnityEngine.Random.Range(0f, 0.3f);
        yield return new UnityEngine.WaitForSeconds(yieldTime);
        for (int i = 0; i < child_Arr.Length; i++) child_Arr[i].SetActive(true);
        sfx.Play();
    }
}
