/*
 * Forwards a click as a SendMessage or BroadcastMessage call of functionName with stringData to a
 * target. If no target is assigned, Start finds one by tag first and then by object name.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
	public GameObject assignTarget;
	public string orTagName;
	public string orTargetName;
	public bool isBroadcast = false;
	public string functionName;

	public string stringData;
	
	void Start()
	{
		if (!assignTarget)
		{
			if (!string.IsNullOrEmpty(orTagName))
				assignTarget = GameObject.FindWithTag(orTagName);
			else if (!string.IsNullOrEmpty(orTargetName))
				assignTarget = GameObject.Find(orTargetName);
		}
	}
	
	void OnClick()
	{
		// BroadcastMessage also reaches the target's children; SendMessage reaches only the
		// target's own components.
		if (isBroadcast)
		 	assignTarget.BroadcastMessage(functionName, stringData);
		else
			assignTarget.SendMessage(functionName, stringData);
	}
}
