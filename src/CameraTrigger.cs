/*
 * Switches the main camera to game view when anything enters this trigger, and in the editor draws
 * the collider bounds as a translucent red box that is more opaque when selected.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour {
	private MainCamera cameraControl;
	
	void Awake () {
		// Requires an object tagged MainCamera that carries a MainCamera component.
		cameraControl = (MainCamera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(MainCamera));
	}
	
	void OnTriggerEnter(){
		cameraControl.TurnGameView();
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
