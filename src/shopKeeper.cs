/*
 * Animates a shopkeeper while canMove is true: a scratch every 8 idle seconds, and a half-turn
 * between yaw 0 and 180 every 4 seconds when useSpin is set. With followCam it copies the player's
 * yaw, which overrides the spin because it runs later in the same frame. doMad stops all of this
 * and plays the mad animation. doHappy and doScratch pulse their animator flags for 0.1 s and
 * reset the idle timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class shopKeeper : MonoBehaviour
{
    public Animator anim;
    public bool useSpin = true;
    public bool followCam;
    private float idleCounter;
    /// <summary>
    /// Starting at 2 makes the first spin come after 2 s instead of 4.
    /// </summary>
    private float spinCounter = 2f;
    /// <summary>
    /// Starting at 1 puts the initial yaw at the end of its lerp, which is 0 while spin is false.
    /// </summary>
    private float goTime = 1f;
    private bool spin;
    private bool canMove = true;
    private GameObject target;

    public virtual void Start()
    {
        if (followCam)
        {
            target = GameObject.Find("Player");
        }
    }

    public virtual void Update()
    {
        if (canMove)
        {
            idleCounter += Time.deltaTime;
            // doScratch resets idleCounter before its first yield, so only one scratch starts per
            // 8 s.
            if (idleCounter > 8f)
            {
                StartCoroutine(doScratch());
            }
            if (useSpin)
            {
                spinCounter += Time.deltaTime;
                if (spinCounter > 4f)
                {
                    doSpin();
                    spinCounter = 0;
                }
                // t grows by 4 per second, so each half-turn takes 0.25 s.
                goTime += Time.deltaTime * 4;
                if (spin)
                {
                    Vector3 angles = transform.eulerAngles;
                    // The lerp always runs from a fixed start angle, not the current yaw, so the
                    // turn always runs between 0 and 180.
                    angles.y = Mathf.LerpAngle(0f, 180f, goTime);
                    transform.eulerAngles = angles;
                }
                else
                {
                    Vector3 angles = transform.eulerAngles;
                    angles.y = Mathf.LerpAngle(180f, 0f, goTime);
                    transform.eulerAngles = angles;
                }
            }
            if (target)
            {
                Vector3 angles = transform.eulerAngles;
                angles.y = target.transform.eulerAngles.y;
                transform.eulerAngles = angles;
            }
        }
    }

    public virtual void doSpin()
    {
        if (useSpin)
        {
            if (spin)
            {
                spin = false;
            }
            else
            {
                spin = true;
            }
            goTime = 0;
        }
    }

    public virtual void doMad()
    {
        // Nothing in this class sets canMove back to true.
        canMove = false;
        idleCounter = 0;
        anim.SetBool("mad", true);
    }
    
    public virtual IEnumerator doHappy()
    {
        idleCounter = 0;
        anim.SetBool("happy", true);
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("happy", false);
    }

    public virtual IEnumerator doScratch()
    {
        idleCounter = 0;
        anim.SetBool("scratch", true);
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("scratch", false);
    }
}
