/*
 * On entry, shows the vehicle collider object and re-enables the vehicle's movement script.
 */
using UnityEngine;

public class MovingVehicle_Trigger : MonoBehaviour {
	
	public MovingVehicle_Control movingVehicleControl;
	public GameObject vehicleCollider;

	void OnTriggerEnter(){
		vehicleCollider.SetActive(true);
		movingVehicleControl.enabled = true;
	}
}
