/*
 * On click, enables or disables every listed EscapeKeyControl to match state.
 */
using UnityEngine;

public class EscapeKeyBlockControl : MonoBehaviour 
{
	public bool state;
	
	public EscapeKeyControl[] escapeKeys;
	
	void OnClick()
	{
		foreach (EscapeKeyControl key in escapeKeys)
		{
			key.enabled = state;	
		}
		
	}
}
