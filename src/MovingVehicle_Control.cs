/*
 * While enabled, moves tarTrans along its local negative Z at 10 units per second. One second
 * after the vehicle leaves view, this script disables itself, zeroes velocity and rotation, and
 * hides tarObj until MovingVehicle_Trigger enables it again.
 */
using UnityEngine;
using System.Collections;

public class MovingVehicle_Control : MonoBehaviour {
	public Transform tarTrans;
	public GameObject tarObj;
	public Rigidbody rigid;
	
	void Update()
	{
		tarTrans.Translate(0,0,- Time.deltaTime * 10);
	}
	
	void OnBecameVisible(){
		rigid.angularVelocity = Vector3.zero;
		rigid.velocity = Vector3.zero;
	}
	
	IEnumerator OnBecameInvisible(){
		yield return new WaitForSeconds(1);
		this.enabled = false;
		rigid.angularVelocity = Vector3.zero;
		rigid.velocity = Vector3.zero;
		tarTrans.eulerAngles = Vector3.zero;
		tarObj.SetActive(false);
	}
}
