/*
 * Serializable data holder grouping a length, current index, transforms and coin generators.
 */
using UnityEngine;

[System.Serializable]
public class DynamicRoadTrap {
	public int length;
	public int curIndex;
	public Transform[] trans;
	public RoadTrapCoinGenerator[] coinGenerator;
	
}
