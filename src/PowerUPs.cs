/*
 * When any collider enters this trigger, sends the pickup message chosen by PUsType to that
 * collider's object, spawns a pickup effect at this position through the pool, and hides this
 * pickup.
 */
using UnityEngine;

[System.Serializable]
public class PowerUPs : MonoBehaviour
{	
	public PowerUPsType PUsType;
	
	public void OnTriggerEnter(Collider hit)
	{
		switch(PUsType)
		{
		// Unmatched types only print, but the effect still spawns and the pickup still
		// deactivates.
		default:
			print("Something is wrong");
			break;
			
		case PowerUPsType.ExtraTime:
			// SendMessage by default needs a receiver on the hit object, so Unity logs an error if
			// nothing there implements the method.
			hit.SendMessage("GetExtraTime");
			break;
			
		case PowerUPsType.CoinX2:
			hit.SendMessage("GetCoinX2");
			break;
			
		case PowerUPsType.Magnet:
			hit.SendMessage("GetMagnet");
			break;
			
		case PowerUPsType.SuperJump:
			hit.SendMessage("GetSuperJump");
			break;
			
		case PowerUPsType.Skateboard:
			hit.SendMessage("GetSkateboard");
			break;
		
		case PowerUPsType.Motocycle:
			hit.SendMessage("GetMotocycle");
			break;
		
		case PowerUPsType.Fever:
			hit.SendMessage("GetFever");
			break;
		
		case PowerUPsType.RandomPUs:
			hit.SendMessage("GetRandomPUs");
			break;
		}
		
		StartCoroutine(PoolManager.Instance.SpawnEfxPUs(transform.position));
		gameObject.SetActive(false);
	}
}
