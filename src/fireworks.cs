/*
 * When beatBoss is run as a coroutine, it waits delay seconds and then plays the attached particle
 * system and audio source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class fireworks : MonoBehaviour
{
    public float delay;

    public virtual IEnumerator beatBoss()
    {
        yield return new WaitForSeconds(delay);
        GetComponent<ParticleSystem>().Play();
        GetComponent<AudioSource>().Play();
    }
}
