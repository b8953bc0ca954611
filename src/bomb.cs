/*
 * A timed explosive that shakes the player's camera, spawns its particle effect and destroys
 * itself, either when its fuse runs out or on first contact with an enemy. Update counts the fuse
 * and starts doExplosion, which briefly enables a sphere trigger sized by upgrades so that
 * OnTriggerStay damages enemies and bosses and breaks walls. An earlier enemy contact instead
 * starts doLocalExplosion and damages only that enemy. The exploded and localExploded flags keep
 * either path from running twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class bomb : MonoBehaviour
{
    public int damage = 3;
    public float fuseTime = 4f;
    public float radius = 2f;
    public GameObject particle;
    public bool forArrow;
    float counter;
    bool exploded;
    bool localExploded;

    public virtual void Start()
    {
        // boom2 is checked after boom1, so when both are owned the radius ends at 5, not 3.5.
        if(PlayerPrefs.GetInt("boom1") > 0)
        {
            radius = 3.5f;
        }
        if(PlayerPrefs.GetInt("boom2") > 0)
        {
            radius = 5f;
        }
    }

    public virtual void Update()
    {
        if (!exploded)
        {
            counter += Time.deltaTime;
            if(counter >= fuseTime)
            {
                // exploded is set inside the coroutine before its first yield, so this starts only
                // once even though Update keeps running.
                StartCoroutine(doExplosion());
            }
        }
    }

    public virtual IEnumerator doExplosion()
    {
        if(!exploded && !localExploded)
        {
            GameObject getTarget = GameObject.Find("Player");
            getTarget.BroadcastMessage("doCameraShake", 0.5f);
            exploded = true;
            // The trigger stays on for 0.025 s, and OnTriggerStay may apply damage on each physics
            // step within that window.
            GetComponent<SphereCollider>().enabled = true;
            GetComponent<SphereCollider>().radius = radius;
            Instantiate(particle, transform.position, Quaternion.Euler(0, 0, 0));
            yield return new WaitForSeconds(0.025f);
            GetComponent<SphereCollider>().enabled = false;
            yield return new WaitForSeconds(0.25f);
            Destroy(gameObject);
        }
    }

    public virtual IEnumerator doLocalExplosion()
    {
        if(!localExploded)
        {
            localExploded = true;
            // exploded stays false here, so the damage branch of OnTriggerStay never runs, and a
            // later doExplosion call does nothing because localExploded is set.
            GetComponent<SphereCollider>().radius = radius;
            GameObject getTarget = GameObject.Find("Player");
            getTarget.BroadcastMessage("doCameraShake", 0.5f);
            Instantiate(particle, transform.position, Quaternion.Euler(0, 0, 0));
            yield return new WaitForSeconds(0.025f);
            GetComponent<SphereCollider>().enabled = false;
            yield return new WaitForSeconds(0.25f);
            Destroy(gameObject);
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if(exploded)
        {
            if(other.tag == "Enemy")
            {
                Debug.Log("Hit Enemy");
                enemyBehaviour enemy = other.transform.GetComponent<enemyBehaviour>();
                enemy.gotHit(damage);
            }
            if(other.tag == "Boss")
            {
                Debug.Log("Hit Boss");
                bossManager theBoss = other.transform.GetComponent<bossManager>();
                theBoss.gotHit(damage);
            }
            if(other.tag == "Terrain" || other.tag == "Door")
            {
                other.transform.BroadcastMessage("breakWall", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // Contact before the fuse ends hurts only the touching enemy, and localExploded stops
            // repeat hits on later stays.
            if(other.tag == "Enemy" && !localExploded)
            {
                StartCoroutine(doLocalExplosion());
                enemyBehaviour enemy = other.transform.GetComponent<enemyBehaviour>();
                enemy.gotHit(damage);
            }
        }
    }
}
