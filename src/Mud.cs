/*
 * Plays its sound and sends GetInMud to whatever collider enters.
 */
using UnityEngine;

public class Mud : MonoBehaviour {
	
	public AudioSource sfx;
	
	void OnTriggerEnter(Collider hit){ 
		sfx.Play();
		hit.SendMessage("GetInMud");
	}
}
