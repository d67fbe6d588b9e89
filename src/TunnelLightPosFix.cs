/*
 * Shifts a light's local position to follow the curved road. Only distance beyond 10 units ahead
 * of the camera counts; that extra distance squared drives a sideways shift scaled by
 * CurveManager.curveH and a drop of 0.0015 per squared unit.
 */
using UnityEngine;

public class TunnelLightPosFix : MonoBehaviour {
	
	private Transform mainCamTrans;
	private Transform thisTrans;
	private Vector3 dftLocalPos;
	private float dis;
	
	void Awake()
	{
		mainCamTrans = Camera.main.transform;
		thisTrans = this.transform;
		dftLocalPos = thisTrans.localPosition;
	}
	
	void Update()
	{
		dis = thisTrans.position.z - mainCamTrans.position.z;
		if(dis >= 10){
			dis -= 10;
		}
		else{
			dis = 0;
		}
		
		// Example: 30 units ahead gives 20 squared, or 400, which drops the light by 0.6.
		dis *= dis;
		thisTrans.localPosition = dftLocalPos + new Vector3(dis * - CurveManager.curveH,dis * -0.0015f,0);
	}
	
	/// <summary>
	/// Update runs only while the light is visible.
	/// </summary>
	void OnBecameVisible(){
		this.enabled = true;
	}
	
	void OnBecameInvisible(){
		this.enabled = false;
	}
}
