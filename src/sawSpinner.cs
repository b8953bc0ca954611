/*
 * Spins its object around the local x axis at speed degrees per second, keeping its own angle from
 * the starting local rotation instead of reading the rotation back each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class sawSpinner : MonoBehaviour
{
    public float speed = 90f;
    private Vector3 angle;

    public virtual void Start()
    {
        angle = transform.localEulerAngles;
    }

    public virtual void Update()
    {
        angle += new Vector3(speed, 0, 0) * Time.deltaTime;
        transform.localEulerAngles = angle;
    }
}
