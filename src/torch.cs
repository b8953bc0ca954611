/*
 * While enabled, switches the lightManager to its torch light, fog density to 0.125 and camera far
 * clip to 12; disabling restores the biome light, density 0.25 and far clip 6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class torch : MonoBehaviour
{
    public lightManager lght;
    public Camera cam;

    public virtual void OnEnable()
    {
        lght.setTorchLight();
        RenderSettings.fogDensity = 0.125f;
        cam.farClipPlane = 12f;
    }

    public virtual void OnDisable()
    {
        lght.refreshLight();
        RenderSettings.fogDensity = 0.25f;
        cam.farClipPlane = 6f;
    }
}
