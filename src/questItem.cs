/*
 * Pairs a quest id with the prefab spawnQuestItem instantiates for it.
 */
using System;
using UnityEngine;

[Serializable]
public class questItem
{
	public string id;
	public GameObject @object;
}
