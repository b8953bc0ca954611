/*
 * A data record for one weapon: its scene object, sound, projectile launch settings and
 * PlayerPrefs key names. equipped and quantity are internal, so Unity does not serialize them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class weapon
{
	public string name;

	public GameObject @object;

	public AudioClip sound;

	public GameObject projectile;

	public Transform projectilePosition;

	public float velocity;

	public string playerPrefs;

	public bool animation;

	public bool quantityOnHit;

	public bool debug;

	public string quantityPref1;

	public string quantityPref2;

	public string quantityPref3;

	internal bool equipped;

	internal int quantity;
}
