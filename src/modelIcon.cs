/*
 * Spins the object around its local z axis at 45 degrees per second, one full turn every eight
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class modelIcon : MonoBehaviour
{
    public modelIcon()
    {
    }

    public void Start()
    {
    }

    public void Update()
    {
        transform.localEulerAngles = transform.localEulerAngles + new Vector3(0, 0, 45)*Time.deltaTime;
    }
}
