/*
 * When run as a coroutine, shootDart waits 1.25 seconds, plays shotSound once, then spawns a dart
 * at this transform and pushes it forward with force 300.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dartSpawner : MonoBehaviour
{
	public GameObject dartProjectile;
	public AudioClip shotSound;
	
	public virtual void  Start()
	{
	}
	
	public virtual void  Update()
	{
	}
	
	public virtual IEnumerator  shootDart()
	{
		yield return new WaitForSeconds(1.25f);
		this.GetComponent<AudioSource>().PlayOneShot(shotSound);
		GameObject getDart = (GameObject)Instantiate(dartProjectile, this.transform.position, this.transform.rotation);
		getDart.GetComponent<Rigidbody>().AddForce(this.transform.forward * 300);
	}
}
