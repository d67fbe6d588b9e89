/*
 * Wraps one integer array in a serializable class so Unity can serialize it.
 */
using UnityEngine;

[System.Serializable]
public class EndlessRecord{
	public int[] record;
}
