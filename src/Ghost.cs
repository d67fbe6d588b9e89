/*
 * Plays its sound and sends GetInGhost to whatever collider enters.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {
	
	public AudioSource sfx;
	
	void OnTriggerEnter(Collider hit){ 
		sfx.Play();
		hit.SendMessage("GetInGhost");
	}
}
