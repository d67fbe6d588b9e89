/// <summary>
/// Sends cross traffic at random intervals. A countdown of 1 to 9 whole seconds (integer
/// Random.Range excludes 10) calls ShowVehicle. ShowVehicle first confirms that at least one
/// vehicle object is inactive, then retries random indices until it finds an inactive one and calls
/// its Moving. That check keeps the retry loop from spinning forever when all vehicles are active.
/// DisableAllVehicles hides every vehicle after 0.05 seconds.
/// </summary>
public class BaseTrafficControl : UnityEngine.MonoBehaviour
{
    public Vehicle_BaseTraffic[] vehicles;
    private UnityEngine.GameObject[] vehiclesObj;
    private int vehicleIndex;
    private int length;
    private float nextTime;
    public virtual void Awake()
    {
        length = vehicles.Length;
        vehiclesObj = new UnityEngine.GameObject[length];
        for (int i = 0; i < length; i++) vehiclesObj[i] = vehicles[i].gameObject;
        nextTime = UnityEngine.Random.Range(1, 10);
    }

    public virtual void Update()
    {
        nextTime -= UnityEngine.Time.deltaTime;
        if (nextTime <= 0)
        {
            nextTime = UnityEngine.Random.Range(1, 10);
            ShowVehicle();
        }
    }

    public virtual void ShowVehicle()
    {
        bool anyIdle = false;
        for (int i = 0; i < length; i++) if (!vehiclesObj[i].activeInHierarchy) { anyIdle = true; break; }
        if (!anyIdle) return;
        for (; ; )
        {
            vehicleIndex = UnityEngine.Random.Range(0, length);
            if (!vehiclesObj[vehicleIndex].activeInHierarchy)
            {
                vehicles[vehicleIndex].Moving();
                break;
            }
        }
    }

    public virtual System.Collections.IEnumerator DisableAllVehicles()
    {
        yield return new UnityEngine.WaitForSeconds(0.05f);
        for (int i = 0; i < vehiclesObj.Length; i++) vehiclesObj[i].SetActive(false);
    }
}
