/*
 * Shrinks a UI circle mask from 2000 by 2000 to zero after circleFade is called, hiding the map
 * camera at the same moment.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class circleMask : MonoBehaviour {
	public GameObject mapCam;
	private bool doFade;
	private float goTime;
	private RectTransform rect;
	public virtual void Start() {
		
		rect = GetComponent<RectTransform>();
	}
	
	public virtual void Update() {
		if (doFade) {
			
			// goTime rises by two per second, so the shrink finishes in half a second; Lerp clamps
			// at 1.
			goTime += Time.deltaTime * 2;
			rect.sizeDelta = Vector2.Lerp(new Vector2(2000, 2000), Vector2.zero, goTime);
		}
	}
	
	public virtual void circleFade() {
		doFade = true;
		mapCam.SetActive(false);
	}
}
