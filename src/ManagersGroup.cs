/*
 * Keeps this GameObject alive when new scenes load.
 */
using System;
using UnityEngine;

[Serializable]
public class ManagersGroup:MonoBehaviour
{
	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
