using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the pooled scene objects (road traps, ingredients, power-up pickups and effects) and places
/// the next instance of each kind in turn.
/// </summary>
[System.Serializable]
public class PoolManager : MonoBehaviour
{
	[System.NonSerialized]
	public static PoolManager Instance;
	
	public DynamicRoadTrap roadTrap_Block;
	public DynamicRoadTrap roadTrap_Through;
	public DynamicRoadTrap roadTrap_Free;
	// One pool per dynamic trap type, as unlocked by dynamicRoadTrapInfo.
	public DynamicRoadTrap[] roadTrap_Dynamic;
	
	// Ingredient pools, collectKindsPerFood of them for each food in turn.
	public DynamicRoadTrap[] collectObjArr;
	public int collectKindsPerFood = 3;
	private int firstObjIndex;
	private int curObjIndex;
	
	// One pool per PowerUPsType.
	public DynamicRoadTrap[] pusArr;
	public Transform spawnPointTrans;
	public float startBoostDis = 20;
	
	public DynamicRoadTrap efxSmoke;
	public DynamicRoadTrap efxPUs;
	public DynamicRoadTrap efxGetHurt;
	
	public virtual void Awake()
	{
		Instance = this;
		
		foreach(DynamicRoadTrap pool in AllPools())
			pool.length = pool.trans.Length;
	}
	
	public virtual DynamicRoadTrap[] AllPools()
	{
		System.Collections.Generic.List<DynamicRoadTrap> pools = new System.Collections.Generic.List<DynamicRoadTrap>();
		pools.Add(roadTrap_Block);
		pools.Add(roadTrap_Through);
		pools.Add(roadTrap_Free);
		pools.AddRange(roadTrap_Dynamic);
		pools.AddRange(collectObjArr);
		pools.AddRange(pusArr);
		pools.Add(efxSmoke);
		pools.Add(efxPUs);
		pools.Add(efxGetHurt);
		return pools.ToArray();
	}
	
	public virtual void Reset()
	{
		foreach(DynamicRoadTrap pool in AllPools())
		{
			pool.curIndex = 0;
			foreach(Transform item in pool.trans)
				item.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Places the next instance of the pool at pos; switching it off and on restarts it.
	/// </summary>
	public virtual Transform Spawn(DynamicRoadTrap pool, Vector3 pos, bool withCollect)
	{
		int index = pool.curIndex;
		pool.curIndex = (pool.curIndex + 1) % pool.length;
		
		Transform item = pool.trans[index];
		item.gameObject.SetActive(false);
		item.position = pos;
		item.gameObject.SetActive(true);
		
		if(withCollect && pool.coinGenerator.Length > index)
			pool.coinGenerator[index].GenCollectObj();
		
		return item;
	}
	
	public virtual void SpawnRoadTrap_Block(Vector3 pos)
	{
		Spawn(roadTrap_Block, pos, false);
	}
	
	public virtual void SpawnRoadTrap_Through(Vector3 pos, bool withCollect)
	{
		Spawn(roadTrap_Through, pos, withCollect);
	}
	
	public virtual void SpawnRoadTrap_Free(Vector3 pos, bool withCollect)
	{
		Spawn(roadTrap_Free, pos, withCollect);
	}
	
	public virtual void SpawnRoadTrap_Dynamic(int trapType, Vector3 pos, bool withCollect)
	{
		Spawn(roadTrap_Dynamic[trapType], pos, withCollect);
	}
	
	public virtual void GetCollectObjTypes(int foodIndex)
	{
		firstObjIndex = foodIndex * collectKindsPerFood;
		curObjIndex = firstObjIndex;
	}
	
	public virtual void SpawnCollectObj(Vector3 pos)
	{
		Spawn(collectObjArr[curObjIndex], pos, false);
	}
	
	public virtual void UpdateCurObjIndex()
	{
		curObjIndex += 1;
		if(curObjIndex >= firstObjIndex + collectKindsPerFood)
			curObjIndex = firstObjIndex;
	}
	
	/// <summary>
	/// YOLO has no timer, so it never gets the extra time pickup.
	/// </summary>
	public virtual void SpawnPUs(bool isYoloMode, Vector3 pos)
	{
		int type;
		if(isYoloMode)
			type = Random.Range(1, pusArr.Length);
		else
			type = Random.Range(0, pusArr.Length);
		
		Spawn(pusArr[type], pos, false);
	}
	
	public virtual void SpawnStartBoostPUs(int type)
	{
		Spawn(pusArr[type], spawnPointTrans.position + new Vector3(0, 0, startBoostDis), false);
	}
	
	public virtual IEnumerator SpawnEfxSmoke(Vector3 pos)
	{
		Spawn(efxSmoke, pos, false).GetComponent<ParticleSystem>().Play();
		yield return null;
	}
	
	public virtual IEnumerator SpawnEfxPUs(Vector3 pos)
	{
		Spawn(efxPUs, pos, false).GetComponent<ParticleSystem>().Play();
		yield return null;
	}
	
	public virtual IEnumerator SpawnEfxGetHurt(Vector3 pos, int count)
	{
		Spawn(efxGetHurt, pos, false).GetComponent<ParticleSystem>().Emit(count);
		yield return null;
	}
}
