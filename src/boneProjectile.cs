/*
 * A spinning projectile that removes itself after six seconds. Hitting a Player-tagged collider
 * sends that collider gotHit, then spawns breakParticle and destroys the projectile.
 */
using UnityEngine;

public class boneProjectile : MonoBehaviour {

	public GameObject breakParticle;
	public bool spin = true;
	float counter;

	public virtual void  Update (){
		if(spin){
		transform.eulerAngles+=new Vector3(0,180,360)*Time.deltaTime;
		}
		counter+=Time.deltaTime;
		// counter only grows, so the projectile never outlives six seconds.
		if(counter>6){
		Destroy(gameObject);
		}
	}

	public virtual void  OnTriggerEnter ( Collider  other  ){
		if(other.tag=="Player"){
		    other.SendMessage("gotHit", SendMessageOptions.DontRequireReceiver);
			doDestroy();
		}
	}

	public virtual void  doDestroy (){
		Instantiate(breakParticle, transform.position, Quaternion.Euler(0,0,0));
		Destroy(gameObject);
	}

	public virtual void  stopProjectile (){
		doDestroy();
	}
}
