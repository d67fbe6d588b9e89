/// <summary>
/// Hides its own object when anything enters its trigger.
/// </summary>
public class MovingVehicle_Collider : UnityEngine.MonoBehaviour
{
    public virtual void OnTriggerEnter() => gameObject.SetActive(false);
}
