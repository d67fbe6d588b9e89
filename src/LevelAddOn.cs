/*
 * Sets up a level segment that fills itself with road traps and, if it has any, collectibles once
 * its trigger is entered. Awake collects the trap position groups under its helper child, sorts
 * them by world z, and caches the coin generators when a CoinPosGroups helper exists.
 * SetLevelAddOnPos moves the segment and arms the trigger. Entering the trigger disarms it and
 * runs GenerateLevel as a coroutine: one trap group per frame, lowest z first, then all coin
 * generators in the same frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LevelAddOn : MonoBehaviour
{
    public Transform thisTrans;

    public BoxCollider triggerCollider;

    public Transform Pos_Gap;

    public Transform Pos_PUs;

    public GameObject streetLightGroup;

    private RoadTrapPosGroup[] roadTrapPosGroups;

    private bool hasCoinPos;

    private RoadTrapCoinGenerator[] coinGenerators;

    public virtual void Awake()
    {
        Transform helperGroup = transform.Find("Helpers/RoadTrapPosGroups");
        int childCount = helperGroup.childCount;
        Transform[] groups = new Transform[childCount];
        for (int i = 0; i < childCount; i++)
        {
            groups[i] = helperGroup.GetChild(i);
        }
        // This is a selection sort by ascending z. The count is lowered by one so groups[j + 1]
        // stays in range, and it is restored afterwards. For example, z values 30, 10, 20 end up
        // ordered 10, 20, 30.
        childCount--;
        for (int i = 0; i < childCount; i++)
        {
            int minIndex = i;
            for (int j = i; j < childCount; j++)
            {
                if (groups[minIndex].position.z > groups[j + 1].position.z)
                {
                    minIndex = j + 1;
                }
            }
            if (minIndex != i)
            {
                Transform temp = groups[minIndex];
                groups[minIndex] = groups[i];
                groups[i] = temp;
            }
        }
        childCount++;
        roadTrapPosGroups = new RoadTrapPosGroup[childCount];
        for (int i = 0; i < childCount; i++)
        {
            roadTrapPosGroups[i] = (RoadTrapPosGroup)groups[i].GetComponent(typeof(RoadTrapPosGroup));
        }
        helperGroup = transform.Find("Helpers/CoinPosGroups");
        if (helperGroup)
        {
            // Records whether the coin helper exists, so GenerateLevel skips coins entirely for
            // segments without it.
            hasCoinPos = true;
            childCount = helperGroup.childCount;
            coinGenerators = new RoadTrapCoinGenerator[childCount];
            for (int i = 0; i < childCount; i++)
            {
                coinGenerators[i] = (RoadTrapCoinGenerator)helperGroup.GetChild(i).GetComponent(typeof(RoadTrapCoinGenerator));
            }
        }
        else
        {
            hasCoinPos = false;
        }
    }

    public virtual void SetLevelAddOnPos(Vector3 pos)
    {
        thisTrans.position = pos;
        // Repositioning re-arms the trigger, so a moved segment can generate again.
        SetTrigger(true);
    }

    public virtual IEnumerator GenerateLevel()
    {
        // The trigger is disabled first so another entry cannot start a second generation pass
        // while this one is still running.
        SetTrigger(false);
        foreach (RoadTrapPosGroup roadTrapPosGroup in roadTrapPosGroups)
        {
            roadTrapPosGroup.GenerateRoadTraps();
            // Yielding after each group spreads trap generation across frames.
            yield return null;
        }
        if (hasCoinPos)
        {
            foreach (RoadTrapCoinGenerator coinGenerator in coinGenerators)
            {
                coinGenerator.GenCollectObj();
            }
        }
    }

    public virtual void SetTrigger(bool state)
    {
        triggerCollider.enabled = state;
    }

    public virtual void OnTriggerEnter()
    {
        StartCoroutine(GenerateLevel());
    }

    public virtual Vector3 GetGapPos()
    {
        return Pos_Gap.position;
    }

    public virtual Vector3 GetPUsPos()
    {
        return Pos_PUs.position;
    }

    public virtual void SetStreetLight(bool state)
    {
        streetLightGroup.SetActive(state);
    }
}
