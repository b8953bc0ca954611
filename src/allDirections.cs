/*
 * Serializable holder of four independent boolean flags, one per direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class allDirections
{
	public bool left;
	public bool right;
	public bool up;
	public bool down;

}
