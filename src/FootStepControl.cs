/*
 * Plays one-shot step, idle-slam and skateboard clips through the parent's AudioSource and
 * forwards a cut-food refresh to the parent's PlayerCtrl. Both references are fetched in Awake, so
 * the parent needs both components.
 */
using UnityEngine;

[System.Serializable]
public class FootStepControl : MonoBehaviour
{
	private PlayerCtrl curPlayerCtrl;
	private AudioSource audioSource;
	public AudioClip sfx_IdleSlam, sfx_FootStep, sfx_SkateboardWalk;
	
	public void Awake()
	{
		curPlayerCtrl = (PlayerCtrl)transform.parent.GetComponent(typeof(PlayerCtrl));
		audioSource = (AudioSource)transform.parent.GetComponent(typeof(AudioSource));
	}
	
	public void PlayIdleSlamSFX()
	{
		audioSource.PlayOneShot(sfx_IdleSlam);
	}
	
	public void PlayStepSFX()
	{
		audioSource.PlayOneShot(sfx_FootStep);
	}
	
	public void PlaySkateboardWalkSFX()
	{
		audioSource.PlayOneShot(sfx_SkateboardWalk);
	}
	
	public void RefreshCutFood()
	{
		curPlayerCtrl.RefreshCutFood();
	}
}
