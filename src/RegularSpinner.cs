/*
 * Spins the object about its local y axis at speed degrees per second (90 by default), starting
 * from the local angles read in Start.
 */
using UnityEngine;

[System.Serializable]
public class RegularSpinner : MonoBehaviour
{
    // global variables
    public float speed;
    Vector3 angle;

    public RegularSpinner()
    {
        speed = 90f;
    }

    // initialization
    public virtual new void Start()
    {
        angle = transform.localEulerAngles;
    }

    // runs every frame
    public virtual new void Update()
    {
        // do spin effect
        angle += new Vector3(0, speed, 0) * Time.deltaTime;
        // The whole accumulated vector is written back, so x and z stay as Start read them.
        transform.localEulerAngles = angle;
    }
}
