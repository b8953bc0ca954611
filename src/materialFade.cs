/*
 * Once fadeOut sets the flag, Update adds frame time and disables this component after one second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class materialFade : MonoBehaviour
{
    public Material mat;
    private bool doFade;
    private float goTime;

    public virtual void Update()
    {
        if (doFade)
        {
            goTime += Time.deltaTime;
            if (goTime >= 1.0)
            {
                // Disabling the component stops Update, so the timer freezes at the value that
                // passed 1.
                enabled = false;
            }
        }
    }

    public virtual void fadeOut()
    {
        doFade = true;
    }
}
