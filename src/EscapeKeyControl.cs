/*
 * Turns a Cancel button press into an OnClick message on this object.
 */
using UnityEngine;

public class EscapeKeyControl : MonoBehaviour 
{
	void Update () 
	{
		if (Input.GetButtonDown("Cancel"))		
			EscapePressed();
	}
	
	public void EscapePressed()
	{
		gameObject.SendMessage("OnClick");
	}
}
