/*
 * Plays its sound and sends SpringJump to whatever collider enters.
 */
using UnityEngine;

public class Spring : MonoBehaviour {
	
	public AudioSource sfx;
	
	void OnTriggerEnter(Collider hit){ 
		sfx.Play();
		hit.SendMessage("SpringJump");
	}
}
