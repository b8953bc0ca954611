/*
 * Each time the object is enabled, it shifts itself by a random x/y amount, replays its particle
 * systems, shows each listed object's renderer for that entry's own life, and then deactivates
 * itself after lifeTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ObjectManager
{
    /// <summary>
    /// Object whose Renderer is shown for life seconds on each enable.
    /// </summary>
    public GameObject @object;
    public float life = 1f;
}

[Serializable]
public class manageParticles : MonoBehaviour
{
    public float lifeTime = 1f;
    public float offset;
    public ParticleSystem[] particles;
    public ObjectManager[] objects;

    public virtual void OnEnable()
    {
        // The nudge is added to the current position and never undone, so repeated enables drift
        // up to offset per axis each time.
        Vector3 nudge = new Vector3(UnityEngine.Random.Range(-offset, offset), UnityEngine.Random.Range(-offset, offset), 0);
        transform.position = transform.position + nudge;
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
        StartCoroutine(setForDisable());
        for (int i2 = 0; i2 < objects.Length; i2++)
        {
            StartCoroutine(updateObject(objects[i2]));
        }
    }

    public virtual IEnumerator setForDisable()
    {
        yield return new WaitForSeconds(lifeTime);
        // Deactivating stops this object's coroutines, so an entry whose life exceeds lifeTime
        // keeps its renderer enabled.
        gameObject.SetActive(false);
    }

    public virtual IEnumerator updateObject(ObjectManager obj)
    {
        ((Renderer)obj.@object.GetComponent(typeof(Renderer))).enabled = true;
        yield return new WaitForSeconds(obj.life);
        ((Renderer)obj.@object.GetComponent(typeof(Renderer))).enabled = false;
    }
}
