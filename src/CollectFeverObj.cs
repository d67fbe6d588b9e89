/*
 * Collectible that also deactivates itself once no camera renders it.
 */
using UnityEngine;

public class CollectFeverObj : CollectObj 
{
	void OnBecameInvisible()
	{
		gameObject.SetActive(false);
	}
}
