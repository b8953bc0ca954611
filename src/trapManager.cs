/*
 * A trigger that tells an entering Player-tagged collider's hierarchy it hit a trap; a tutorial
 * trap fires only once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class trapManager : MonoBehaviour
{
    public bool tutorial;
    private bool canUse = true;

    public virtual void Start()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the trap.
        gameObject.layer = 2;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && canUse)
        {
            other.BroadcastMessage("trapHit", SendMessageOptions.DontRequireReceiver);
            if(tutorial)
            {
                canUse = false;
            }
        }
    }
}
