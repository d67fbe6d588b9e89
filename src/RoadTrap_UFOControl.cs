/*
 * HitGround plays the impact sound and calls MainCamera.Shake(2, 0.3f). It is private, so it is
 * reached through Unity's name-based calls.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RoadTrap_UFOControl : MonoBehaviour
{
	
	private MainCamera mainCam;
	
	public AudioSource sfx;
	
	void Awake(){
		mainCam = (MainCamera)Camera.main.GetComponent(typeof(MainCamera));
	}
	
	void HitGround(){
		sfx.Play();
		mainCam.Shake (2, 0.3f);
	}
	
}
