/*
 * Drives a UI Image used as a screen fader by changing only its alpha each frame in Update while
 * one of several flags is set. The public methods set a flag and a starting alpha. Black fades run
 * only when bloodFader is false, the death and hurt overlays only when it is true, and the
 * end-of-level fade only when exitFader is set. Start can wait, fades in, then starts a
 * three-second watchdog, and fading out also asks a musicManager object, if found, to fade the
 * music.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class faderManager : MonoBehaviour
{
    public bool bloodFader;
    public bool autoFadeIn;
    public float delay;
    public bool exitFader;
    private bool fadingIn;
    private bool fadingOut;
    private bool deathFade;
    private bool reverseFade;
    private bool hurtFade;
    /// <summary>
    /// Set only by doFadeIn; checkImpossible reads it to judge whether the game scene started
    /// properly.
    /// </summary>
    private bool gameLoaded;
    private Image img;
    public faderManager()
    {
    }

    public IEnumerator Start()
    {
        img = GetComponent<Image>();
        if (autoFadeIn)
        {
            // A delay of zero or less skips the wait; the watchdog below starts only after this
            // wait and the fade-in.
            if (!(delay <= 0))
            {
                yield return new WaitForSeconds(delay);
            }

            doFadeIn();
        }

        StartCoroutine_Auto(checkImpossible());
    }

    public void Update()
    {
        Color color;
        // Alpha moves by deltaTime, so a full fade from 1 to 0 or 0 to 1 takes about one second;
        // each branch clamps the end value and clears its own flag.
        if (fadingIn)
        {
            color = img.color;
            color.a -= Time.deltaTime;
            img.color = color;
            if (!(img.color.a > 0))
            {
                color = img.color;
                color.a = 0;
                img.color = color;
                fadingIn = false;
            }
        }

        if (fadingOut)
        {
            color = img.color;
            color.a += Time.deltaTime;
            img.color = color;
            if (!(img.color.a < 1f))
            {
                color = img.color;
                color.a = 1f;
                img.color = color;
                fadingOut = false;
            }
        }

        // Starts at alpha 1 from doDeathFade and stops at half opacity, so it lasts about half a
        // second and leaves the overlay showing.
        if (deathFade)
        {
            color = img.color;
            color.a -= Time.deltaTime;
            img.color = color;
            if (!(img.color.a > 0.5f))
            {
                color = img.color;
                color.a = 0.5f;
                img.color = color;
                deathFade = false;
            }
        }

        if (reverseFade)
        {
            color = img.color;
            color.a -= Time.deltaTime;
            img.color = color;
            if (!(img.color.a > 0))
            {
                color = img.color;
                color.a = 0;
                img.color = color;
                reverseFade = false;
            }
        }

        // hurtAnimation sets alpha to 0.5, so this flash clears in about half a second.
        if (hurtFade)
        {
            color = img.color;
            color.a -= Time.deltaTime;
            img.color = color;
            if (!(img.color.a > 0))
            {
                color = img.color;
                color.a = 0;
                img.color = color;
                hurtFade = false;
            }
        }
    }

    public void doFadeIn()
    {
        if (!bloodFader)
        {
            gameLoaded = true;
            fadingIn = true;
            // img is fetched in Start; if this runs earlier the reset to opaque black is skipped,
            // but fadingIn is still set.
            if (img)
            {
                img.color = new Vector4(0, 0, 0, 1);
            }
        }
    }

    public void doFadeOut()
    {
        if (!bloodFader)
        {
            fadingOut = true;
            img.color = new Vector4(0, 0, 0, 0);
            checkMusicFade();
        }
    }

    public void doDeathFade()
    {
        if (bloodFader)
        {
            deathFade = true;
            Color color = img.color;
            color.a = 1f;
            img.color = color;
        }
    }

    public void reverseDeathFade()
    {
        if (bloodFader)
        {
            deathFade = false;
            reverseFade = true;
        }
    }

    public void endLevelFade()
    {
        if (exitFader)
        {
            fadingOut = true;
            checkMusicFade();
        }
    }

    public void hurtAnimation()
    {
        if (bloodFader)
        {
            hurtFade = true;
            Color color = img.color;
            color.a = 0.5f;
            img.color = color;
        }
    }

    /// <summary>
    /// Fades to black, waits one second for the fade-out to reach full alpha, then fades back in.
    /// </summary>
    public IEnumerator fadeInAndOut()
    {
        if (!bloodFader)
        {
            fadingOut = true;
            yield return new WaitForSeconds(1f);
            fadingIn = true;
        }
    }

    public void checkMusicFade()
    {
        GameObject musicManager = GameObject.Find("musicManager");
        if (musicManager)
        {
            musicManager.SendMessage("fadeMusic");
        }
    }

    public IEnumerator checkImpossible()
    {
        yield return new WaitForSeconds(3f);
        // In the game scene, a black fader that never ran doFadeIn clears lastSeed and reloads the
        // scene.
        if (Application.loadedLevelName == "game" && !gameLoaded && !bloodFader)
        {
            PlayerPrefs.SetInt("lastSeed", 0);
            Application.LoadLevel("game");
        }
    }
}
