/*
 * Destroys this object once its particle system has no live particles left, or once it leaves
 * every camera's view.
 */
using UnityEngine;

public class __ParticleAutoDestroy : MonoBehaviour 
{
	private ParticleSystem particleSys;
	
	private void Awake ()
	{
		particleSys = GetComponent<ParticleSystem>();
	}
	
	private void Update () 
	{
		if (!particleSys.IsAlive())
			Destroy(gameObject);
	}
	
	void OnBecameInvisible() 
	{
		Destroy(gameObject);
	}
}
