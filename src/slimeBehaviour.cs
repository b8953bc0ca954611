/*
 * Runs a slime boss on a repeating cycle once startBoss enables it. It idles for 6 seconds, then
 * charges for 4 seconds while it swells and its animation speeds up. It then bursts, lobbing slime
 * balls at a random subset of trapTargets. beatBoss stops the cycle and plays the death animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class slimeBehaviour : MonoBehaviour
{
	public GameObject[] trapTargets;
	public GameObject slimeBall;
	public AudioClip squishSound;
	public AudioClip shootSound;
	private float counter = 0;
	private float goTime = 0;
	private bool charging = false;
	private bool canControl = false;
	private float soundCounter = 0;
	private GameObject target;
	
	public virtual void Start ()
	{
		target = GameObject.Find("Player");
		for (var i = 0; i < trapTargets.Length; i++)
		{
			// Detaching the targets keeps their world positions fixed while the slime scales.
			trapTargets[i].transform.parent = null;
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (canControl)
		{
			if (!charging)
			{
				counter += Time.deltaTime;
				// Over the first third of a second, the scale settles from 1.25, the size left at
				// the end of a charge, back to 1.
				transform.localScale = Vector3.Lerp(Vector3.one * 1.25f, Vector3.one, counter * 3);
				if (counter >= 6)
				{
					setCharge();
				}
			}
			else
			{
				goTime += Time.deltaTime/4;
				GetComponent<Animator>().speed = Mathf.Lerp(1, 6, goTime);
				transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.25f, goTime);
				if (goTime >= 1)
				{
					stopCharge();
				}
			}
			// At animator speed 1 a squish plays once per second. At the end of a charge, at speed
			// 6, it plays about six times per second.
			soundCounter += Time.deltaTime * GetComponent<Animator>().speed;
			if (soundCounter >= 1)
			{
				soundCounter = 0;
				GetComponent<AudioSource>().PlayOneShot(squishSound);
			}
		}
	}
	
	public virtual void setCharge()
	{
		counter = 0;
		charging = true;
		goTime = 0;
	}
	
	public virtual void stopCharge()
	{
		GetComponent<Animator>().speed = 1;
		counter = 0;
		charging = false;
		goTime = 0;
		StartCoroutine(spawnTraps());
	}
	
	public virtual void startBoss()
	{
		canControl = true;
	}
	
	public virtual IEnumerator spawnTraps()
	{
		target.BroadcastMessage("doCameraShake", 0.5f, SendMessageOptions.DontRequireReceiver);
		StartCoroutine(spewAnimation());
		yield return new WaitForSeconds(0.1f);	
		for (var i = 0; i < trapTargets.Length && canControl; i++)
		{
			// Range with int arguments excludes the upper bound, so each target draws 0 or 1, a
			// 50% chance of a ball. The 0.2 second gap is waited only after an actual shot, and
			// the loop stops early if the boss is beaten.
			var randSplat = Random.Range(0, 2);
			if (randSplat == 1)
			{
				GameObject getSplat = (GameObject)Instantiate(slimeBall, transform.position + new Vector3(0, 2, 0), Quaternion.Euler(0, 0,0));
				getSplat.SendMessage("getTargetPos", trapTargets[i].transform.position, SendMessageOptions.DontRequireReceiver);
				GetComponent<AudioSource>().PlayOneShot(shootSound);
				yield return new WaitForSeconds(0.2f);
			}
		}
	}
	
	public virtual IEnumerator spewAnimation()
	{
		GetComponent<Animator>().SetBool("spewing", true);
		yield return new WaitForSeconds(0.1f);
		GetComponent<Animator>().SetBool("spewing", false);	
	}
	
	public virtual void beatBoss()
	{
		Debug.Log("Beat boss happened");
		canControl = false;
		GetComponent<Animator>().speed = 1;
		GetComponent<Animator>().SetBool("died", true);	
	}
}
