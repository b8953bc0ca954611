/*
 * Shows successive crack sprites on a SpriteRenderer. Each addCrack advances to the next sprite in
 * cracks at half alpha. Enabling or disabling clears the sprite and makes it fully transparent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class crackedScreen : MonoBehaviour {
	public Sprite[] cracks;
	private int step;
	public virtual void OnEnable() {
		resetCracks();
	}
	
	public virtual void OnDisable() {
		resetCracks();
	}
	
	public virtual void resetCracks() {
		// Starting at -1 makes the first addCrack show cracks[0].
		step = -1;
		GetComponent<SpriteRenderer>().sprite = null;
		var color = GetComponent<SpriteRenderer>().color;
		color.a = 0;
		GetComponent<SpriteRenderer>().color = color;
	}
	
	public virtual void addCrack() {
		step++;
		
		updateCracks();
	}
	
	public virtual void updateCracks() {
		GetComponent<SpriteRenderer>().sprite = cracks[step];
		var color = GetComponent<SpriteRenderer>().color;
		color.a = 0.5f;
		GetComponent<SpriteRenderer>().color = color;
		
	}
}
