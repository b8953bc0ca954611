/*
 * Spells out B O S S one letter at a time on a Text, plays a sound alongside it, and then removes
 * the object. doStart is a coroutine and must be started with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class bossText : MonoBehaviour
{

    public float startDelay;
    public float letterDelay;
    public float audioDelay;

    public AudioClip sound;

    Text txt;

    public bossText()
    {
        startDelay = 2.0f;
        letterDelay = 0.5f;
        audioDelay = 0.5f;
    }

    public virtual void Start()
    {
        txt = this.GetComponent<Text>();
    }

    public virtual IEnumerator doStart()
    {
        int checkDpad = PlayerPrefs.GetInt("dpadOption");
        // A stored dpadOption above zero moves the text up to y = 425.
        if (checkDpad > 0)
        {
            Vector3 cache = this.GetComponent<RectTransform>().localPosition;
            cache.y = 425;
            this.GetComponent<RectTransform>().localPosition = cache;
        }
        yield return new WaitForSeconds(startDelay);
        // playSound runs as its own coroutine, so its audioDelay overlaps the letter timing
        // instead of adding to it.
        StartCoroutine(this.playSound());
        txt.text = "B";
        yield return new WaitForSeconds(letterDelay);
        txt.text = "B O";
        yield return new WaitForSeconds(letterDelay);
        txt.text = "B O S";
        yield return new WaitForSeconds(letterDelay);
        txt.text = "B O S S";
        // The full word stays visible for two seconds before the object is destroyed.
        yield return new WaitForSeconds(2.0f);
        Destroy(this.gameObject);
    }

    public virtual IEnumerator playSound()
    {
        // A delay of zero or less plays the sound at once, without waiting.
        if (!(audioDelay <= 0))
        {
            yield return new WaitForSeconds(audioDelay);
        }
        this.GetComponent<AudioSource>().PlayOneShot(sound);
    }

    public virtual void Main()
    {

    }
}
