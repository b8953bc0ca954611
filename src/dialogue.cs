/*
 * Runs a timed dialogue. startScene, run as a coroutine, hides every object in objs, then shows
 * them all after delay seconds. After timeOnScreen more seconds it deactivates its own GameObject.
 * Start can hide them up front.
 */
using Boo.Lang;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class dialogue : MonoBehaviour {
	public GameObject[] objs;
	public float delay;
	public float timeOnScreen;
	public bool deactivateOnStart;
	/// <summary>
	/// timeOnScreen defaults to 1.5 seconds unless set in the inspector.
	/// </summary>
	public dialogue() {
		this.timeOnScreen = 1.5f;
	}
	public virtual void Start() {
		
		if (deactivateOnStart) {
			
			for (var i = 0; i < objs.Length; i++) {
				
				objs[i].SetActive(false);
			}
		}
	}
	
	public virtual IEnumerator startScene() {
		for (var i = 0; i < objs.Length; i++) {
			objs[i].SetActive(false);
		}
		
		yield return new WaitForSeconds(delay);
		for (var i = 0; i < objs.Length; i++) {
			objs[i].SetActive(true);
		}
		
		yield return new WaitForSeconds(timeOnScreen);
		gameObject.SetActive(false);
	}
	
}
