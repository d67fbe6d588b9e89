/*
 * Sets up the loading screen's UI cameras from the stored VR setting and the device orientation,
 * and loads the Route_1 scene when LoadLevel is called.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class LoadingManager:MonoBehaviour
{
	private bool isLandscape=true;
	private bool isVrOn;
	public Camera uiCamera_Main;
	public GameObject uiCamera_R;

	public virtual void Start()
	{
		if(Database.Instance.vrSetting==1)
			isVrOn=true;
		// Portrait, upside-down, face-up and face-down readings all count as not landscape; any
		// other reading keeps the default of true.
		if((Input.deviceOrientation==DeviceOrientation.Portrait)||(Input.deviceOrientation==DeviceOrientation.PortraitUpsideDown)||(Input.deviceOrientation==DeviceOrientation.FaceDown)||(Input.deviceOrientation==DeviceOrientation.FaceUp))
			isLandscape=false;
		UpdateCamera();
	}
	
	public virtual void UpdateCamera()
	{
		if(isLandscape==true)
		{
			// Landscape with VR gives the main camera the left half and turns on uiCamera_R;
			// portrait ignores VR.
			if(isVrOn==true)
				uiCamera_Main.rect=new Rect(0,0,0.5f,1);
			else
				uiCamera_Main.rect=new Rect(0,0,1,1);
			uiCamera_R.SetActive(isVrOn);
		}
		else
		{
			uiCamera_Main.rect=new Rect(0,0,1,1);
			uiCamera_R.SetActive(false);
		}
	}

	public virtual void LoadLevel()
	{
		SceneManager.LoadScene("Route_1");
	}
}
