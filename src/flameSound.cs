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
    private int calls;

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
    /// cuts into a fade that is still running, and only the newest call fades out and stops.
    /// </summary>
    public virtual IEnumerator doFlameSound(float amount)
    {
        int call = ++calls;
        audioSrc.Play();
        fadeIn = true;
        goTime = 0;
        yield return new WaitForSeconds(amount);
        if (call != calls) yield break;
        fadeOut = true;
        goTime = 0;
        yield return new WaitForSeconds(1f);
        if (call != calls) yield break;
        audioSrc.Stop();
    }
}
