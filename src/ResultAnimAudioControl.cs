/*
 * Public no-argument hooks that play the result-menu sound or start LevelManager's GetResult
 * coroutine. Both sound methods play the same "ResultMenuOpen" clip.
 */
using UnityEngine;

public class ResultAnimAudioControl : MonoBehaviour 
{
	public LevelManager levelManager;
	
	public void SFXMenuOpen()	{	AudioManager.Instance.Play("ResultMenuOpen");	}
	public void SFXReceiptOpen()	{	AudioManager.Instance.Play("ResultMenuOpen");	}
	
	public void GetResult()	{	StartCoroutine(levelManager.GetResult());	}
}
