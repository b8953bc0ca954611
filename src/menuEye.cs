/*
 * Plays random animations on a menu object in a loop, with a two-second frozen pause between them,
 * and destroys the object while firstTimePlaying is still 0. animClass pairs an Animator state
 * name with how long to wait for it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class animClass
{
    public string name;
    public float length;

    public animClass()
    {
        length = 1f;
    }
}

[Serializable]
public class menuEye : MonoBehaviour
{
    public animClass[] animations;
    private float animLength;
    private int lastAnim;
    public menuEye()
    {
        lastAnim = -1;
    }

    public void Start()
    {
        if (PlayerPrefs.GetInt("firstTimePlaying") == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            GetComponent<Animator>().speed = 0;
            StartCoroutine_Auto(doAnimation());
        }
    }

    public IEnumerator doAnimation()
    {
        GetComponent<Animator>().speed = 1f;
        int randAnimation = UnityEngine.Random.Range(0, animations.Length);
        if (animations.Length > 1)
        {
            // With more than one entry, draws again until the pick differs from the previous one;
            // lastAnim starts at -1, so the first pick is free.
            while (randAnimation == lastAnim)
            {
                randAnimation = UnityEngine.Random.Range(0, animations.Length);
            }
        }

        lastAnim = randAnimation;
        GetComponent<Animator>().Play(animations[randAnimation].name);
        yield return new WaitForSeconds(animations[randAnimation].length);
        GetComponent<Animator>().speed = 0;
        yield return new WaitForSeconds(2f);
        // Each cycle starts the next through resetAnimation, giving an endless loop.
        resetAnimation();
    }

    public void resetAnimation()
    {
        StartCoroutine_Auto(doAnimation());
    }
}
