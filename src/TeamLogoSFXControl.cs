/*
 * Plays the assigned team-logo AudioSource when PlayTeamLogoSFX is called.
 */
using UnityEngine;

public class TeamLogoSFXControl : MonoBehaviour 
{
	public AudioSource teamLogoAudio;
	
	public void PlayTeamLogoSFX()
	{
		teamLogoAudio.Play();
	}
}
