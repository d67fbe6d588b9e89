/*
 * Fills one row of lanes with road traps from PoolManager. One random lane stays passable as a
 * Through trap or a Free slot, and it is spawned last so it can carry a collectible when few other
 * lanes did. Every other lane becomes a dynamic trap when one passes its rolls, otherwise a Block,
 * Through or Free slot chosen by weighted rolls. blockedCount limits obstacles: once it reaches 2,
 * later non-dynamic lanes are left Free.
 */
using System;

[Serializable]
public class RoadTrapPosGroup : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform[] posArr;
    /// <summary>
    /// Parallel to posArr. A false entry removes trap type 0 from that lane's dynamic roll.
    /// </summary>
    public bool[] canGenDynamicVehicle;
    private int length;
    public virtual void Awake() => length = posArr.Length;
    public virtual void GenerateRoadTraps()
    {
        // With a single lane, that lane is always a passable Through trap with a collectible.
        if (length == 1) PoolManager.Instance.SpawnRoadTrap_Through(posArr[0].position, true); else
        {
            int openIndex = UnityEngine.Random.Range(0, length);
            bool openIsThrough;
            int blockedCount = 0;
            // Values 0 to 6 make a 7-in-10 chance of a Through open lane. A Through open lane
            // counts as blocked from the start, so one more blocked lane is enough to push the
            // rest to Free.
            if (UnityEngine.Random.Range(0, 10) < 7)
            {
                openIsThrough = true;
                blockedCount++;
            } else openIsThrough = false;
            bool withCollect = false;
            int collectCount = 0;
            // Lanes run in order. For a non-dynamic lane with blockedCount below 2, the odds are
            // Block 1/3, Through 1/3 and Free 1/3 when the open lane is Through, or Block 1/3 and
            // Through 2/3 when it is not.
            for (int i = 0; i < length; i++)
            {
                if (i == openIndex)
                {
                    continue;
                }
                // A dynamicRoadTrapInfo of -1 turns dynamic traps off. Otherwise it is the highest
                // type allowed: with 3, the types are 0 to 3 if the lane permits type 0, else 1 to
                // 3.
                if (Database.Instance.dynamicRoadTrapInfo != -1 && UnityEngine.Random.Range(0, LevelManager.dynamicObjRate) == 0)
                {
                    int trapType;
                    if (canGenDynamicVehicle[i]) trapType = UnityEngine.Random.Range(0, Database.Instance.dynamicRoadTrapInfo + 1); else
                    {
                        // If only type 0 is allowed but the lane forbids it, a Through trap with a
                        // 50% collectible takes its place.
                        if (Database.Instance.dynamicRoadTrapInfo == 0)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                withCollect = true;
                                collectCount++;
                            } else withCollect = false;
                            PoolManager.Instance.SpawnRoadTrap_Through(posArr[i].position, withCollect);
                            blockedCount++;
                            continue;
                        }
                        trapType = UnityEngine.Random.Range(1, Database.Instance.dynamicRoadTrapInfo + 1);
                    }
                    // Half the time the trap may carry a collectible, and only types 1, 2, 3, 4, 6
                    // and 8 ever do.
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        switch (trapType)
                        {
                        case 0:
                        case 5:
                        case 7:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                            withCollect = false;
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 6:
                        case 8:
                            withCollect = true;
                            collectCount++;
                            break;
                        default:
                            UnityEngine.MonoBehaviour.print("Something is wrong in RoadTrapPosGroup.GenerateRoadTraps");
                            break;
                        }
                    } else withCollect = false;
                    PoolManager.Instance.SpawnRoadTrap_Dynamic(trapType, posArr[i].position, withCollect);
                    blockedCount++;
                } else if (blockedCount >= 2) PoolManager.Instance.SpawnRoadTrap_Free(posArr[i].position, false); else if (UnityEngine.Random.Range(0, 3) == 0)
                {
                    PoolManager.Instance.SpawnRoadTrap_Block(posArr[i].position);
                    blockedCount++;
                } else if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    PoolManager.Instance.SpawnRoadTrap_Through(posArr[i].position, false);
                    blockedCount++;
                } else if (openIsThrough) PoolManager.Instance.SpawnRoadTrap_Free(posArr[i].position, false); else
                {
                    PoolManager.Instance.SpawnRoadTrap_Through(posArr[i].position, false);
                    blockedCount++;
                }
            }
            // The open lane gets a collectible always when no other lane got one, with a 1-in-3
            // chance when exactly one did, and never otherwise.
            if (collectCount == 0) withCollect = true;
            else if (collectCount == 1)
            {
                if (UnityEngine.Random.Range(0, 3) == 0) withCollect = true; else withCollect = false;
            }
            else withCollect = false;
            if (openIsThrough) PoolManager.Instance.SpawnRoadTrap_Through(posArr[openIndex].position, withCollect); else PoolManager.Instance.SpawnRoadTrap_Free(posArr[openIndex].position, withCollect);
        }
    }
}
