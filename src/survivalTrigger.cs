/*
 * Starts a wave on the manager object when a collider tagged Player enters this trigger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class survivalTrigger : MonoBehaviour
{
	public GameObject manager;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			manager.SendMessage("startWave");
			// Destroying this object stops later entries from starting another wave.
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}

}
