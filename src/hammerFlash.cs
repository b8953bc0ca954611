/*
 * Blinks this object's renderer, toggling it every 0.05 seconds for two seconds while the
 * doHammerAnimation coroutine runs, and then leaves it visible. animating is the shared flag.
 * Starting again while blinking does nothing, and disabling the object stops the blink and shows
 * the renderer.
 */
using UnityEngine;
using System.Collections;

public class hammerFlash : MonoBehaviour 
{
    Renderer rend;
    bool on = false;
    float counter = 0;
    bool animating = false;

	public virtual void Start()
	{
        rend = GetComponent<Renderer>();
	}

    public virtual void Update()
    {
        if (animating)
        {
            counter += Time.deltaTime;

            if (counter > .05f)
            {
                counter = 0;
                if (on)
                {
                    rend.enabled = false;
                    on = false;
                }
                else
                {
                    rend.enabled = true;
                    on = true;
                }
            }
        }
    }

    public virtual IEnumerator doHammerAnimation()
    {
        // Must be started with StartCoroutine; the guard ignores a start while a blink is already
        // running.
        if (!animating)
        {
            animating = true;
            yield return new WaitForSeconds(2);
            animating = false;
            rend.enabled = true;
            on = false;
        }
    }

    public virtual void OnDisable()
    {
        animating = false;
        rend.enabled = true;
        on = false;
    }
}
