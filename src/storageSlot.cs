/*
 * Holds one stored item id and its quantity.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class storageSlot
{
	public string id = string.Empty;

	public int quantity;
}
