/*
 * Fires a dart trap when the player steps on the plate: it plays its sound and tells every dart
 * spawner to shoot, then ignores the player for five seconds.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

using System;

[Serializable]
public class survivalPressurePlate : MonoBehaviour
{
	public AudioClip plateSound;

	public GameObject[] dartSpawners;

	private bool canUse;

	public survivalPressurePlate()
	{
		canUse = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter( Collider other)
	{
		if (other.tag == "Player" && canUse)
		{
			setOffTrap();
		}
	}

	public virtual IEnumerator resetUse()
	{
		canUse = false;
		yield return new WaitForSeconds(5f);
		canUse = true;
	}

	public virtual void setOffTrap()
	{
		StartCoroutine(resetUse());
		GetComponent<AudioSource>().PlayOneShot(plateSound);
		int i = 0;
		for ( ; i < dartSpawners.Length;  )
		{
			// DontRequireReceiver lets a spawner without a shootDart method be passed over without
			// an error.
			dartSpawners[i].SendMessage("shootDart", SendMessageOptions.DontRequireReceiver);
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
