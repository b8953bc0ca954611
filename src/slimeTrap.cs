/*
 * A slime puddle that sends trapHit to the player while they stand inside it. After life seconds
 * it leaves a particle effect and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class slimeTrap : MonoBehaviour
{
	public GameObject splatParticle;
	public float life = 6;
	private float counter = 0;
	private bool canCheck = true;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		counter += Time.deltaTime;
		if (counter > life)
		{
			doDestroy();
		}
	}
	public virtual void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player" && canCheck)
		{
			// This flag and the one-second resetCheck allow at most one trapHit per second while
			// the player stays inside.
			canCheck = false;
			other.SendMessage("trapHit", SendMessageOptions.DontRequireReceiver);
			StartCoroutine(resetCheck());
		}
	}
	
	public virtual IEnumerator resetCheck()
	{
		yield return new WaitForSeconds(1f);
		canCheck = true;
	}
	
	public virtual void doDestroy()
	{
		counter = 0;
		Instantiate(splatParticle, transform.position, Quaternion.Euler(0, 0, 0));
		Destroy(gameObject);
	}
}
