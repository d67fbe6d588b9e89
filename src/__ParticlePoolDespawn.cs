/*
 * Deactivates this object instead of destroying it, either when its particles have all died or
 * when it leaves view, so it can be re-enabled later.
 */
using UnityEngine;

public class __ParticlePoolDespawn : MonoBehaviour 
{
	private ParticleSystem particleSys;
	
	private void Awake()
	{
		particleSys = GetComponent<ParticleSystem>();
	}
		
	private void Update() 
	{
		if (!particleSys.IsAlive())
			gameObject.SetActive(false);
	}
	
	void OnBecameInvisible() 
	{
		gameObject.SetActive(false);
	}
}
