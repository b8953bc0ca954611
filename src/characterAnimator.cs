/*
 * Scripted motion for one object. startScene fetches the Animator, waits delay seconds, then
 * starts startAnimation, which sets animating and reports progress in inUse as idle, running and
 * finished. While animating, Update lerps position and each euler angle from the start values to
 * the end values, with goTime rising by speed per second. The Animator bool named animationBool is
 * held true for animationDelay seconds, or left on when constantAnimation is set.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class characterAnimator : MonoBehaviour
{
    // global variables
    public bool transformAnimation;
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 startRot;
    public Vector3 endRot;
    public float speed;
    public float delay;
    public float totalTime;
    public string animationBool;
    public float animationDelay;
    public bool constantAnimation;
    bool animating;
    Animator anim;
    float goTime;
    public string inUse;

    public characterAnimator()
    {
        transformAnimation = true;
        speed = 1;
        totalTime = 1;
        animationDelay = 0.1f;
        inUse = "idle";
    }

    // initialization
    public virtual IEnumerator startScene()
    {
        // grab animator
        anim = GetComponent<Animator>();

        // start animations after delay
        yield return new WaitForSeconds(delay);

        // start animation
        StartCoroutine(startAnimation());
    }

    // runs every frame
    public virtual new void Update()
    {
        // do transform animation
        if (transformAnimation && animating)
        {
            // get counter
            goTime += Time.deltaTime * speed;

            // move
            transform.position = Vector3.Lerp(startPos, endPos, goTime);
            
            // get euler angles
            Vector3 euler = transform.eulerAngles;

            // rotate
            euler.x = Mathf.LerpAngle(startRot.x, endRot.x, goTime);
            // Each axis is written and the angles reread before the next axis. LerpAngle takes the
            // short way round, so from 350 to 10 it turns 20 degrees, not 340.
            transform.eulerAngles = euler;
            euler = transform.eulerAngles;
            euler.y = Mathf.LerpAngle(startRot.y, endRot.y, goTime);
            transform.eulerAngles = euler;
            euler = transform.eulerAngles;
            euler.z = Mathf.LerpAngle(startRot.z, endRot.z, goTime);
            transform.eulerAngles = euler;

            // stop at end
            if (goTime > 1)
            {
                // goTime itself is not clamped, but Lerp and LerpAngle clamp t to 1, so the last
                // frame lands exactly on the end values.
                animating = false;
            }
        }
    }
    
    // start animation
    public virtual IEnumerator startAnimation()
    {
        // start animation
        animating = true;
        // Resetting goTime makes a repeated call replay from startPos.
        goTime = 0;

        // change string
        inUse = "running";

        // start animation bool
        if (animationBool != string.Empty)
        {
            // anim is only assigned in startScene, so when animationBool is set, this must run
            // after startScene.
            anim.SetBool(animationBool, true);
        }

        // transform animation delay
        yield return new WaitForSeconds(animationDelay);

        // end animation bool
        if (animationBool != string.Empty && !constantAnimation)
        {
            anim.SetBool(animationBool, false);
        }

        // keep transform animating after animation is complete
        if (totalTime - animationDelay > 0)
        {
            // Waits out the rest of totalTime; with totalTime 1 and animationDelay 0.1 that is 0.9
            // more seconds. Whichever comes first, this wait or goTime passing 1 in Update, clears
            // animating.
            yield return new WaitForSeconds(totalTime - animationDelay);
        }

        // stop animating
        animating = false;

        // change string
        inUse = "finished";
    }
}
