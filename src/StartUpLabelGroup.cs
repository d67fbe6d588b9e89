/*
 * Plays the assigned AudioSource when PlayStartUpGroupSound is called.
 */
using UnityEngine;

public class StartUpLabelGroup : MonoBehaviour 
{
	public AudioSource audioCom;
	
	public void PlayStartUpGroupSound()
	{
		audioCom.Play();
	}
}
