/*
 * Picks one coin layout at random from coinPos and spawns a collectible through PoolManager at
 * each of its positions. It then advances the pool's current object index.
 */
using System;

[Serializable]
public class CoinPos
{
    public UnityEngine.Transform[] posArr;
}

[Serializable]
public class RoadTrapCoinGenerator : UnityEngine.MonoBehaviour
{
    public CoinPos[] coinPos;
    private int length;
    public virtual void Awake() => length = coinPos.Length;
    public virtual void GenCollectObj()
    {
        UnityEngine.Transform[] positions = coinPos[UnityEngine.Random.Range(0, length)].posArr;
        for (int i = 0; i < positions.Length; i++) PoolManager.Instance.SpawnCollectObj(positions[i].position);
        PoolManager.Instance.UpdateCurObjIndex();
    }
}
