/*
 * After delay seconds, startScene broadcasts doCameraShake with shakeTime to this object and its
 * children.
 */
using UnityEngine;
using System.Collections;

public class introShake : MonoBehaviour 
{
    public float delay;
    public float shakeTime = .25f;

    public virtual IEnumerator startScene()
    {
        yield return new WaitForSeconds(delay);
        BroadcastMessage("doCameraShake",shakeTime);
    }
}
