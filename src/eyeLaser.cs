/*
 * Spins a laser object and sends gotHit to any Player-tagged collider entering its trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class eyeLaser : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // 540 degrees a second is one and a half turns.
        var yaw = transform.localEulerAngles.y + 540 * Time.deltaTime;
        var euler = transform.localEulerAngles;
        euler.y = yaw;
        transform.localEulerAngles = euler;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.BroadcastMessage("gotHit");
        }
    }
}
