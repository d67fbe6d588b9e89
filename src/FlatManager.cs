/*
 * Keeps an endless track of level segments: a chain of usedIndexLength add-ons from levelAddOnArr
 * laid end to end, with the rest parked in a pool. Reset shuffles the add-ons into that chain and
 * pool. Each trigger entry calls RePosPlatform, which recycles the oldest segment, appends a
 * random pooled one at nextPlatformPos and moves this trigger forward. Awake must run before
 * Reset, and Reset before CreateFirstGroupCollectObjs or RePosPlatform, since they read the arrays
 * Awake sizes and Reset fills.
 */
using System;
using UnityEngine;

[Serializable]
public class FlatManager : MonoBehaviour
{

    private LevelManager levelManager;

    private Transform thisTransform;
    private Vector3 StartPos;
    /// <summary>
    /// Where the next appended segment starts; each placement advances it to that segment's gap
    /// position.
    /// </summary>
    private Vector3 nextPlatformPos;

    public LevelAddOn[] levelAddOnArr;

    public GameObject baseStreetLight;

    private int allIndexLength;
    private int[] tempIntArr;
    private int newPlatformIndex;
    private int beMovedIndex;

    /// <summary>
    /// Active segment indices in track order, oldest at slot 0.
    /// </summary>
    private int[] usedIndexArr;
    private int usedIndexLength = 5;

    /// <summary>
    /// Parked indices; after Reset this array and usedIndexArr together hold each add-on index
    /// exactly once.
    /// </summary>
    private int[] poolIndexArr;
    private int poolIndexArrLength;

    private bool isGeneratePUs;
    private bool isYoloMode;
    private int pusCheckDis = 500;


    public void Awake()
    {
        levelManager = (LevelManager)GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
        thisTransform = transform;

        allIndexLength = levelAddOnArr.Length;
        StartPos = thisTransform.localPosition;

        tempIntArr = new int[allIndexLength];
        usedIndexArr = new int[usedIndexLength];

        // Needs more than usedIndexLength add-ons: a negative length throws here, and an empty
        // pool leaves RePosPlatform nothing to draw.
        poolIndexArrLength = allIndexLength - usedIndexLength;
        poolIndexArr = new int[poolIndexArrLength];

    }

    public void Reset()
    {
        nextPlatformPos = StartPos;

        for (int i = 0; i < allIndexLength; ++i)
        {
            tempIntArr[i] = i;
        }

        // The first segment is drawn from all indices and parked behind the start at z -300. Its
        // tempIntArr slot then takes the value from slot 0, so slot 0 counts as used and that
        // value can still be drawn.
        int firstPlatformIndex = UnityEngine.Random.Range(0, allIndexLength);
        usedIndexArr[0] = firstPlatformIndex;
        levelAddOnArr[firstPlatformIndex].SetLevelAddOnPos(new Vector3(0, 0, -300));
        tempIntArr[firstPlatformIndex] = tempIntArr[0];

        for (int i = 1; i < allIndexLength; ++i)
        {
            if (i < usedIndexLength)
            {
                // Partial Fisher–Yates: draw from the undrawn tail i..end, then move tempIntArr[i]
                // into the drawn slot. With 8 add-ons, slots 1 to 4 get distinct indices chained
                // from StartPos and slots 5 to 7 become the pool.
                int randomIndex = UnityEngine.Random.Range(i, allIndexLength);
                newPlatformIndex = tempIntArr[randomIndex];
                tempIntArr[randomIndex] = tempIntArr[i];
                usedIndexArr[i] = newPlatformIndex;

                levelAddOnArr[newPlatformIndex].SetLevelAddOnPos(nextPlatformPos);
                nextPlatformPos = levelAddOnArr[newPlatformIndex].GetGapPos();
            }
            else
            {
                newPlatformIndex = tempIntArr[i];
                poolIndexArr[i - usedIndexLength] = newPlatformIndex;
                // Leftovers wait at z -200 until RePosPlatform draws them.
                levelAddOnArr[newPlatformIndex].SetLevelAddOnPos(new Vector3(0, 0, -200));
            }
        }

        pusCheckDis = 500;
        // The trigger sits at the end of the second active segment, so entering it advances the
        // track by one segment.
        thisTransform.localPosition = levelAddOnArr[usedIndexArr[1]].GetGapPos();

    }

    public void CreateFirstGroupCollectObjs()
    {
        // Only the second active segment gets collectables here; call this after Reset has filled
        // usedIndexArr.
        StartCoroutine(levelAddOnArr[usedIndexArr[1]].GenerateLevel());
    }

    public void OnTriggerEnter()
    {
        RePosPlatform();
    }

    public void RePosPlatform()
    {
        // The oldest segment is parked and its index takes the pool slot of the drawn replacement,
        // so no index is lost or duplicated.
        beMovedIndex = usedIndexArr[0];
        levelAddOnArr[beMovedIndex].SetLevelAddOnPos(new Vector3(0, 0, -200));

        int i;
        for (i = 1; i < usedIndexLength; ++i)
        {
            usedIndexArr[i - 1] = usedIndexArr[i];
        }

        int randomIndex = UnityEngine.Random.Range(0, poolIndexArrLength);
        newPlatformIndex = poolIndexArr[randomIndex];
        usedIndexArr[usedIndexLength - 1] = newPlatformIndex;
        poolIndexArr[randomIndex] = beMovedIndex;

        levelAddOnArr[newPlatformIndex].SetLevelAddOnPos(nextPlatformPos);
        nextPlatformPos = levelAddOnArr[newPlatformIndex].GetGapPos();

        // This spawns at most once per call, even if z passes several thresholds. With pusCheckDis
        // at 500, a next z of 520 spawns once and raises the threshold to 1000.
        if (isGeneratePUs && nextPlatformPos.z >= pusCheckDis)
        {
            pusCheckDis += 500;
            PoolManager.Instance.SpawnPUs(isYoloMode, levelAddOnArr[newPlatformIndex].GetPUsPos());
        }

        thisTransform.localPosition = levelAddOnArr[usedIndexArr[1]].GetGapPos();
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = new Color(.5f, .9f, 1.0f, 0.5f);
        Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(.5f, .9f, 1.0f, 0.7f);
        Gizmos.DrawCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
    }

    public void SetGeneratePUs(bool isGenerate, bool isYOLO)
    {
        // Read by RePosPlatform; isYOLO is passed on to SpawnPUs.
        isGeneratePUs = isGenerate;
        isYoloMode = isYOLO;
    }

    public void SetStreetLights(bool state)
    {

        baseStreetLight.SetActive(state);

        foreach (LevelAddOn levelAddOn in levelAddOnArr)
        {
            levelAddOn.SetStreetLight(state);
        }
    }
}
