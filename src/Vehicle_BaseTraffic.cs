/*
 * A crossing vehicle started by Moving. Moving picks a random side, sets a yaw of 270 or 90
 * degrees, places the vehicle at world z of -20 or 20, and activates it. Update then carries it to
 * the opposite z and deactivates it on arrival, or one second after it leaves view.
 */
using UnityEngine;
using System.Collections;

public class Vehicle_BaseTraffic : MonoBehaviour {
	
	public Transform thisTrans;
	private float startP;
	private float endP;
	private float lerpT;

	void Awake(){
		thisTrans = transform;
	}
	
	public void Moving(){
		if(Random.Range(0,2) == 0){
			startP = - 20;
			endP = 20;
			thisTrans.localEulerAngles = new Vector3(thisTrans.localEulerAngles.x, 270, thisTrans.localEulerAngles.z);
		}
		else{
			startP = 20;
			endP = - 20;
			thisTrans.localEulerAngles = new Vector3(thisTrans.localEulerAngles.x, 90, thisTrans.localEulerAngles.z);
		}
		
		thisTrans.position = new Vector3(thisTrans.position.x, thisTrans.position.y, startP);
		// lerpT is reset so that a reused vehicle starts its crossing from the beginning.
		lerpT = 0;
		
		this.gameObject.SetActive(true);
	}
	
	void Update(){
		if(lerpT < 1){
			// A rate of 0.2 per second means the crossing takes 5 seconds: 40 units at 8 units per
			// second.
			lerpT = lerpT + Time.deltaTime * 0.2f;
			thisTrans.position = new Vector3(thisTrans.position.x, thisTrans.position.y, Mathf.Lerp(startP, endP, lerpT));
		}
		else{
			this.gameObject.SetActive(false);
		}
	}
	
	IEnumerator OnBecameInvisible(){ 
		yield return new WaitForSeconds(1);
		this.gameObject.SetActive(false);
	}
}
