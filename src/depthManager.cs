/*
 * Shows the saved "depth" value in a text label after a fixed prefix character.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class depthManager : MonoBehaviour {
	public Text depthText;
	public virtual void Start() {
		depthText.text = "关" + PlayerPrefs.GetInt("depth").ToString();
	}
	
}
