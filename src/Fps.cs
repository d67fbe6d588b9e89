/*
 * Shows frames per second. Update counts frames until more than one second of level time has
 * passed, then writes the count to fpsLabel and starts a new window.
 */
using UnityEngine;

public class Fps : MonoBehaviour 
{
	float timeA;
	int fps;
	
	public UILabel fpsLabel;
	
	void Start () 
	{
		timeA = Time.timeSinceLevelLoad;
	}
	
	void Update () 
	{
		if (Time.timeSinceLevelLoad - timeA <= 1)
        {
            fps++;
        }
        else
        {
			fpsLabel.text = fps + string.Empty;
			timeA = Time.timeSinceLevelLoad;
			
			// The frame that closes a window counts as the first frame of the next window.
			fps = 1;
        }	
	}
}
