/// <summary>
/// Turns its cached transform about its local Z axis at 1.5 degrees per second.
/// </summary>
public class SkyControl : UnityEngine.MonoBehaviour
{
    private UnityEngine.Transform thisTrans;
    public virtual void Awake() => thisTrans = transform;
    public virtual void Update() => thisTrans.Rotate(UnityEngine.Vector3.forward * 1.5f * UnityEngine.Time.deltaTime);
}
