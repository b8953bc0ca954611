/*
 * Sets the camera's orthographic size to 3.3 per scale step, so scale 2 gives 6.6.
 */
using System;
using UnityEngine;

[Serializable]
public class mapManager : MonoBehaviour
{
    public mapManager()
    {
    }

    public void updateSize(int scale)
    {
        GetComponent<Camera>().orthographicSize = scale * 3.3f;
    }
}
