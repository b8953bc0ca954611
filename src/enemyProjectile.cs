/*
 * Projectile that destroys itself after lifeTime seconds through its Start coroutine. On touching
 * a Player-tagged collider it sends gotHit, or freezeHit when freezePlayer is set, then spawns
 * particle and destroys itself. With destroyOnGround it does the same on touching Ground, and
 * stopProjectile lets other code end it the same way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyProjectile : MonoBehaviour
{
	// global variables
	public float lifeTime = 6.0f;
	public GameObject particle;
	public bool freezePlayer;
	public bool destroyOnGround = true;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(lifeTime);
		Object.Destroy(gameObject);
	}

	public virtual void OnTriggerEnter( Collider other )
	{
		if (other.tag == "Player")
		{
			// call player script
			if (!freezePlayer)
			{
				// DontRequireReceiver means a player object without a matching method is simply
				// skipped, with no error.
				other.SendMessage("gotHit", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				other.SendMessage("freezeHit", SendMessageOptions.DontRequireReceiver);
			}
			doDestroy();
		}

		// destroy on ground hit
		if (destroyOnGround && other.tag == "Ground")
		{
			doDestroy();
		}
	}

	public virtual void doDestroy()
	{
		Instantiate(particle, transform.position, Quaternion.Euler(0, 0, 0));
		Object.Destroy(gameObject);
	}

	public virtual void stopProjectile()
	{
		doDestroy();
	}

}
