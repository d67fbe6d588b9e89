/*
 * Music player that survives scene loads. It ignores the listener volume, so muting effects leaves
 * it playing, and it starts at Database.Instance.BGMVolume. A volume of 0 means music is off, so
 * StartBGM and PlayBGM then do nothing.
 */
using UnityEngine;
using System.Collections;

public class BGM : MonoBehaviour {
	
	public AudioSource fb;
		
	void Start(){
		DontDestroyOnLoad(gameObject);
		fb.ignoreListenerVolume = true;
	    fb.volume = Database.Instance.BGMVolume;
	}
	
	public IEnumerator StartBGM()
	{
		if(fb.volume == 0)
			yield break;
		
		fb.volume = 0;
		fb.Play();
		float tempValue = 0;
		while(tempValue < 1){
			yield return new WaitForEndOfFrame();
			fb.volume = Mathf.Lerp(0, 1, tempValue);
			tempValue += Time.deltaTime * 0.4f;
		}
		fb.volume = 1;
	}
	
	public void PlayBGM()
	{
		if(fb.volume == 0)
			return;
		
		fb.Play();
	}
}
