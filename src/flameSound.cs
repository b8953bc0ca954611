using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the looped fire audio in over 1 second, holds, then fades it out over 1 second and stops
/// it.
/// </summary>
[Serializable]
public class flameSound : MonoBehaviour
{
    public float maxVolume = 1f;

    private bool fadeIn;
    private bool fadeOut;
    private float goTime;
    private AudioSource audioSrc;

    public virtual void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        audioSrc.volume = 0;
    }

    public virtual void Update()
    {
        if (fadeIn == true)
        {
            goTime += Time.deltaTime;
            audioSrc.volume = Mathf.Lerp(0, maxVolume, goTime);
            if (goTime >= 1f)
            {
                fadeIn = false;
            }
        }

        if (fadeOut == true)
        {
            goTime += Time.deltaTime;
            audioSrc.volume = Mathf.Lerp(maxVolume, 0, goTime);
            if (goTime >= 1f)
            {
                fadeOut = false;
            }
        }
    }

    /// <summary>
    /// Run through SendMessage, which also starts it as a coroutine; a new call resets goTime and
    /// cuts into a fade that is still running.
    /// </summary>
    public virtual IEnumerator doFlameSound(float amount)
    {
        audioSrc.Play();
        fadeIn = true;
        goTime = 0;
        yield return new WaitForSeconds(amount);
        fadeOut = true;
        goTime = 0;
        yield return new WaitForSeconds(1f);
        audioSrc.Stop();
    }
}
