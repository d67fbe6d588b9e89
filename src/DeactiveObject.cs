/*
 * Deactivates the assigned target, which can be another object, once this renderer leaves view.
 */
using UnityEngine;

public class DeactiveObject : MonoBehaviour 
{
	public GameObject target;
	
	void OnBecameInvisible() 
	{
		target.SetActive(false);
	}
	
}
