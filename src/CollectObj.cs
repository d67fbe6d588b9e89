/*
 * Pickup that flies into the player and then on toward a screen point. The first loop pulls it
 * toward the player's coin detector; when it is near enough, it plays a sound and reports its
 * colorIndex. The second loop moves it toward LayoutManager.foodCollectPos in world space and
 * deactivates it there.
 */
using System.Collections;

using UnityEngine;

public class CollectObj : MonoBehaviour 
{
	public int colorIndex;
	
	Transform thisTrans;
	
	Vector3 tarPos;
	Vector3 tarScreenPos;
	
	float t;
	bool isCollecting;
	
	void Awake()
	{
		thisTrans = transform;
	}
	
	/// <summary>
	/// Runs as a coroutine from the trigger; a trigger while a run goes on starts none.
	/// </summary>
	IEnumerator OnTriggerEnter()
	{
		if (isCollecting)
			yield break;
		isCollecting = true;
		t = 0;
		
		while(true)
		{
			// The lerp factor grows 3 per second, so it reaches 1 after about 0.33 s. Contact
			// counts once the squared distance is under 4, that is, within 2 units.
			t += Time.deltaTime * 3;
			tarPos = PlayerCtrl.Instance.coinDetectorTrans.position;
			thisTrans.position = Vector3.Lerp(thisTrans.position, tarPos, t);
			
			if ((tarPos - thisTrans.position).sqrMagnitude < 4)
			{
				AudioManager.Instance.PlayCollectFood();
				PlayerCtrl.Instance.GetCollectObj(colorIndex);
				break;
			}
			
			yield return null;
		}
		
		
		
		tarScreenPos = LayoutManager.foodCollectPos;
		t = 0;
		
		while(true)
		{
			// This phase is slower, 0.2 per second, and ends within about 3.16 units, where the
			// squared distance is under 10.
			t += Time.deltaTime * 0.2f;
			tarPos = Camera.main.ScreenToWorldPoint(tarScreenPos);
			thisTrans.position = Vector3.Lerp(thisTrans.position, tarPos, t);
			
			if ((tarPos - thisTrans.position).sqrMagnitude < 10)
			{
				gameObject.SetActive(false);
				break;
			}
			
			yield return null;
		}
		
	}
	
	void OnDisable()
	{
		// Deactivating clears the flag, so the object can be collected again after it is
		// re-enabled.
		isCollecting = false;
	}
}
