/*
 * Flip-book animation that swaps the renderer's main texture through the textures array at
 * frameRate frames per second. Update advances a float counter and shows frame i once counter
 * passes i. At the end it either disables the component or, when loop is set, rewinds and may
 * pause for delayLoop seconds: canAnimate is cleared, and the resetLoop coroutine sets it again
 * after the wait.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class animateObject : MonoBehaviour
{
    // global variables
    public float frameRate;
    public bool loop;
    public float delayLoop;
    public Texture[] textures;
    float counter;
    int i;
    bool canAnimate;

    // initialization
    public animateObject()
    {
        this.frameRate = 8f;
        canAnimate = true;
    }

    // initialization
    public virtual new void Start()
    {
        // set default sprite to random frame
        if (loop)
        {
            // Integer Random.Range excludes its upper bound, so the start frame is 0 to Length -
            // 2.
            i = Random.Range(0, textures.Length - 1);
        }
    }

    // runs every frame
    public virtual new void Update()
    {
        if (canAnimate)
        {
            // animate
            counter += Time.deltaTime * frameRate;
            // At most one frame advances per Update, so at a frameRate above the game's frame
            // rate, i lags behind counter.
            if (counter > i)
            {
                GetComponent<Renderer>().material.mainTexture = textures[i];
                i += 1;
            }

            // restart
            if (loop && counter >= textures.Length - 1)
            {
                // Rewinds once counter reaches Length - 1, for example 4 with five textures.
                counter = 0;
                i = 0;

                // pause before next loop
                if (delayLoop > 0)
                {
                    // Update does nothing while canAnimate is false, so the texture holds still
                    // until resetLoop restores it.
                    canAnimate = false;
                    StartCoroutine(resetLoop());
                }
            }

            // stop
            if (!loop && counter >= textures.Length - 1)
            {
                // Disabling stops Update and leaves the last shown texture on the material.
                enabled = (false);
            }
        }
    }

    // reset the loop
    public virtual IEnumerator resetLoop()
    {
        yield return new WaitForSeconds(delayLoop);
        canAnimate = true;
    }
}
