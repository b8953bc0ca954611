/*
 * Opens a grill on the first call, flips its fish on the next five calls, each followed by a
 * one-second lockout, and then gives the fish to the player. After open is set, Update eases the
 * hinge and the fish toward their targets every frame, using goTime as the lerp factor.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

using System;

[Serializable]
public class grillManager : MonoBehaviour
{
	public Transform chestHinge;

	public GameObject fish;

	public AudioClip openSound;

	public AudioClip sizzleSound;

	public ParticleSystem grillFire;

	private bool open;

	private bool canCall;

	private float goTime;

	private int fishFlips;

	private float fishAngle;

	private Vector3 curEuler;

	public grillManager()
	{
		canCall = true;
	}

	public IEnumerator Start()
	{
		transform.name = "chest";
		yield return new WaitForSeconds(0.25f);
		GetComponent<BoxCollider>().enabled = true;
		// Keeps the fish's starting y and z so each flip changes only its x rotation.
		curEuler = fish.transform.eulerAngles;
	}

	public void Update()
	{
		if (open)
		{
			goTime += Time.deltaTime * 1.25f;
			Quaternion q;
			float x = Mathf.LerpAngle(chestHinge.eulerAngles.x, 80f, goTime);
			Vector3 hingeEuler = chestHinge.eulerAngles;
			hingeEuler.x = x;
			chestHinge.eulerAngles = hingeEuler;
			// The factor goTime * 3 reaches 1 after about 0.27 seconds, so each flip settles well
			// before the one-second lockout ends.
			q = Quaternion.Lerp(fish.transform.rotation, Quaternion.Euler(fishAngle, curEuler.y, curEuler.z), goTime * 3);
			fish.transform.rotation = q;
		}
	}

	public void autoCallEvent()
	{
		if (!open)
		{
			callEvent();
		}
	}

	public void callEvent()
	{
		if (canCall)
		{
			if (!open)
			{
				open = true;
				grillFire.Play();
			}
			else
			{
				if (open && fishFlips < 5)
				{
					updateFishAnimation();
					StartCoroutine(resetCanCall());
				}
				else if (open && fishFlips >= 5)
				{
					grabFish();
				}
			}
		}
	}

	public void updateFishAnimation()
	{
		fishFlips++;
		// fishAngle alternates 0, 180, 0, so each flip turns the fish half over.
		if (!(fishAngle >= 90))
		{
			fishAngle += 180;
		}
		else
		{
			fishAngle -= 180;
		}
		goTime = 0;
		GetComponent<AudioSource>().PlayOneShot(sizzleSound);
	}

	public IEnumerator resetCanCall()
	{
		canCall = false;
		yield return new WaitForSeconds(1f);
		canCall = true;
	}

	public void grabFish()
	{
		canCall = false;
		fish.SetActive(false);
		int quantity = 20;
		int id = 11;
		GameObject.Find("Player").GetComponent<weaponsManager>().updateWeaponChoice(id, quantity);
	}

	public void Main()
	{
	}
}
