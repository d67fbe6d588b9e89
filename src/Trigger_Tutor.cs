/*
 * One-time tutorial trigger: on entry it sends OnClick to target and deactivates its own object.
 * In the editor it draws its collider bounds as a red box.
 */
using UnityEngine;

public class Trigger_Tutor : MonoBehaviour {
	
	public GameObject target;
	
	void OnTriggerEnter()
	{
		target.SendMessage("OnClick");
		this.gameObject.SetActive(false);
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(0.9f, 0.1f, 0, 0.3f);
		Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = new Color(0.9f, 0.1f, 0, 0.5f);
		Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
	}
}
