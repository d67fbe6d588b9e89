/*
 * Deactivates its own GameObject when DeactiveThis is called.
 */
using UnityEngine;

public class DeactiveGUI : MonoBehaviour 
{	
	public void DeactiveThis()	{	gameObject.SetActive(false);	}
}
