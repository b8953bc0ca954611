/*
 * Governs a fired projectile from launch to removal. Unless the projectile is a bow or crossbow
 * and archer3 is above 0, it destroys itself after 5 seconds; such bow and crossbow projectiles
 * never expire and can be collected by the Player once they have landed. hitObj marks that the
 * projectile has landed. Until then, OnTriggerEnter damages, freezes or ignites enemies, damages
 * bosses, and sticks in or is destroyed by terrain and doors; fire projectiles rest on the ground
 * for 3 seconds. doDestroy spawns the impact effect and removes the object.
 */
using UnityEngine;
using System.Collections;

public class projectile : MonoBehaviour 
{
	public int damage = 1;
	public bool destroyOnHit;
	public GameObject impactParticle;
	public bool freezes;
	public bool fire;
	public bool bow;
    public bool crossbow;
    public bool canExplode;
    public GameObject explodeObj;
	public GameObject xpPopup;
	bool hitObj;
	Rigidbody rig;
	/// <summary>
	/// Lifetime in seconds, counted down only while canPickup is false.
	/// </summary>
	float counter=5;
	bool canPickup;

	public virtual void Start()
	{
		rig = GetComponent<Rigidbody>();
		if(bow||crossbow)
		{
            if (PlayerPrefs.GetInt("archer3") > 0)
            {
                canPickup = true;
                Debug.Log("ARROW SET TO PICK UP");
            }
		}
	}

	public virtual void Update()
	{
		if (!canPickup)
		{
			counter-=Time.deltaTime;
			if(counter<=0)
			{
				Destroy(this.gameObject);
			}
		}
	}

	public virtual void OnTriggerEnter( Collider other  )
	{
		if(!hitObj)
		{
			if(other.tag=="Enemy")
			{
				if(!freezes)
				{
					hitObj=true;
					var enemy = other.transform.GetComponent<enemyBehaviour>();
					if(!fire)
					{
						enemy.gotHit(damage);
						StartCoroutine(doDestroy(0));
					}
					else
					{
						// Fire projectiles reset hitObj to false, so they go on igniting each
						// enemy they pass through.
						hitObj=false;
						enemy.setFire();
					}

				}
				else
				{
					hitObj=true;
					var enemy = other.transform.GetComponent<enemyBehaviour>();
					enemy.gotFrozen();
					StartCoroutine(doDestroy(0));
				}
			}

			if(other.tag=="Boss")
			{
				hitObj=true;
				var boss = other.transform.GetComponent<bossManager>();
				boss.gotHit(damage);
				StartCoroutine(doDestroy(0));
			}

			// && binds tighter than ||, so this reads as (Terrain and not fire) or (Door and not
			// fire).
			if(other.tag=="Terrain" && !fire||other.tag=="Door" && !fire)
			{
                if (!destroyOnHit)
                {
                    hitObj = true;
                    rig.velocity = Vector3.zero;
                    rig.isKinematic = true;
                    // Doubling the box of a stuck projectile enlarges the trigger used by the
                    // later Player pickup check.
                    GetComponent<BoxCollider>().size = GetComponent<BoxCollider>().size * 2;
                }
                else
                {
                    StartCoroutine(doDestroy(0));
                }
			}

			if(other.tag=="Ground" && fire)
			{
				hitObj=true;
				rig.velocity = Vector3.zero;
				rig.isKinematic = true;
				StartCoroutine(doDestroy(3));
			}

            // hitObj can only have been set during this same call, so the explosion spawns once,
            // on landing, when archer2 is above 0.
            if (hitObj && canExplode && PlayerPrefs.GetInt("archer2") > 0)
            {
                Instantiate(explodeObj, transform.position, Quaternion.Euler(-90, -180, 0));
            }

            if (other.tag == "EnemyProjectile")
            {
                other.SendMessage("stopProjectile", SendMessageOptions.DontRequireReceiver);
            }

            // A door destroys the projectile even right after it stuck, and also destroys fire
            // projectiles.
            if (other.tag == "Door")
                StartCoroutine(doDestroy(0));
		}

		else
		{
			// A landed projectile that allows pickup and touches the Player shows a +1 Arrow popup
			// under the Canvas, tells the player through pickUpArrow, and removes itself.
			if(canPickup)
			{
				if(other.tag=="Player")
				{
					var canvas = GameObject.Find("Canvas");
					var canvasTransform = canvas.GetComponent<RectTransform>();
					var popup = (GameObject)Instantiate(xpPopup, xpPopup.transform.position, Quaternion.Euler(0, 0, 0));
					var popupTransform = popup.GetComponent<RectTransform>();
					popupTransform.SetParent(canvasTransform, false);
					popup.SendMessage("getString", "+1 Arrow");
					other.transform.BroadcastMessage("pickUpArrow");
					Destroy (this.gameObject);
				}
			}
		}
	}

	public virtual IEnumerator doDestroy(float delay  )
	{
		if(impactParticle)
		{
			Instantiate(impactParticle, transform.position, Quaternion.Euler(270,0,0));
		}

		// With a delay of 0 there is no wait, and the object is destroyed on the same call.
		if(delay>0)
		yield return new WaitForSeconds( delay );

		Destroy(this.gameObject);
	}
}
