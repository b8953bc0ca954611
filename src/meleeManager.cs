/*
 * Runs one melee weapon swing and resolves what its box collider touches. doAnimation starts
 * resetCollider, which opens the hit window for colliderDelay seconds, and turns on the Animator
 * bool named animationName for about 0.15 seconds. While doingAnimation is false, Update holds the
 * weapon at its resting rotation. OnTriggerEnter damages enemies and bosses, stops enemy
 * projectiles and lets a weapon whose id is Mace break walls. It also shakes the camera through
 * the root object, reduces quantity through quantityObj and spawns an effect.
 */
using UnityEngine;
using System.Collections;

public class meleeManager : MonoBehaviour 
{
    public string id;
    public int damage=1;
    public string animationName;
    public float delay=.4f;
    public float colliderDelay = .4f;
    public GameObject quantityObj;
    public GameObject spawnOnCollision;
    /// <summary>
    /// These resting Euler angles are reapplied every frame outside a swing, so no rotation left by
    /// the swing persists.
    /// </summary>
    Vector3 origRotation = new Vector3(340, 0, 0);
    bool doingAnimation;

    public virtual void OnEnable()
    {
        // Clears the attack flag, the hit window and the swing, and returns to idle, so a weapon
        // re-enabled mid-swing does not resume it.
        GetComponent<Animator>().SetBool(animationName,false);
        GetComponent<Animator>().Play("idle");
        GetComponent<BoxCollider>().enabled = false;
        doingAnimation = false;
    }

    public virtual void Update()
    {
        if (!doingAnimation)
        {
            transform.eulerAngles = origRotation;
        }
    }

    public virtual IEnumerator doAnimation()
    {
        StartCoroutine(resetCollider());
        // The bool is cleared and the coroutine yields once before setting it, so the Animator
        // sees a change from false to true even if it was left true.
        GetComponent<Animator>().SetBool(animationName,false);
        yield return typeof(WaitForEndOfFrame);
        GetComponent<Animator>().SetBool(animationName,true);
        doingAnimation = true;
        // Only the Animator bool lasts 0.15 seconds; the hit window runs separately for
        // colliderDelay.
        yield return new WaitForSeconds(.15f);
        GetComponent<Animator>().SetBool(animationName, false);
        doingAnimation = false;
    }

    public virtual IEnumerator resetCollider()
    {
        GetComponent<BoxCollider>().enabled=true;
        yield return new WaitForSeconds(colliderDelay);
        GetComponent<BoxCollider>().enabled = false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<enemyBehaviour>().gotHit(damage);
            transform.root.BroadcastMessage("doCameraShake", .25f, SendMessageOptions.DontRequireReceiver);
            // quantityObj is optional; when it is set, each enemy or boss hit broadcasts this
            // weapon's id to reduceQuantity.
            if (quantityObj)
            {
                quantityObj.BroadcastMessage("reduceQuantity", id);
            }
            checkSpawn();
        }
        
        if (other.tag == "Boss")
        {
            other.GetComponent<bossManager>().gotHit(damage);
            transform.root.BroadcastMessage("doCameraShake", .25f, SendMessageOptions.DontRequireReceiver);
            if (quantityObj)
            {
                quantityObj.BroadcastMessage("reduceQuantity", id);
            }
            checkSpawn();
        }

        if (other.tag == "Terrain" || other.tag =="Door")
        {
            // Only a weapon whose id is exactly Mace breaks walls or doors, but any weapon still
            // spawns its collision effect here.
            if (id == "Mace")
            {
                other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
            }
			checkSpawn();
        }

        if (other.tag == "EnemyProjectile")
        {
            other.SendMessage("stopProjectile", SendMessageOptions.DontRequireReceiver);
            transform.root.BroadcastMessage("doCameraShake", .15f, SendMessageOptions.DontRequireReceiver);
            checkSpawn();
        }
    }

    public virtual void checkSpawn()
    {
        if (spawnOnCollision)
        {
            Instantiate(spawnOnCollision, transform.position, transform.rotation);
        }
    }
}
