/*
 * Serializable pair of a playerPref string and a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class chestWeapon
{
    public string playerPref;
    public GameObject @object;
}
