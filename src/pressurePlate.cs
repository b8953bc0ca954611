/*
 * Raises a row of spikes two seconds after the player stands on the plate, keeps their collider
 * live for one second, then lowers them and rearms the plate. doActivation sets the flags and
 * goTime that Update uses to slide the spikes along local z between startPos and endPos.
 * stopSpikes moves the spikes away and disables the plate for good.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class pressurePlate : MonoBehaviour
{
    public Transform spikes;
    public Collider spikesCollider;
    public float startPos;
    public float endPos;
    public AudioClip spikeSound;
    public AudioClip plateSound;

    private float goTime;
    private bool spikesUp;
    private bool spikesDown;
    private bool activated;
    private bool canUse = true;

    public virtual void Start()
    {
        spikesCollider.enabled = false;
    }

    public virtual void Update()
    {
        if (canUse == true)
        {
            if (spikesUp == true)
            {
                // Multiplying by five makes the rise take 0.2 seconds, while the fall below takes
                // one second.
                goTime += Time.deltaTime * 5;
                var pos = spikes.localPosition;
                pos.z = Mathf.Lerp(startPos, endPos, goTime);
                spikes.localPosition = pos;
            }

            if (spikesDown == true)
            {
                goTime += Time.deltaTime;
                var pos = spikes.localPosition;
                pos.z = Mathf.Lerp(endPos, startPos, goTime);
                spikes.localPosition = pos;
            }
        }
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && activated == false)
        {
            // activated stays set for the whole five-second cycle, so standing on the plate starts
            // only one cycle at a time.
            StartCoroutine(doActivation());
        }
    }

    public virtual IEnumerator doActivation()
    {
        if (canUse == true)
        {
            activated = true;
            GetComponent<AudioSource>().PlayOneShot(plateSound);
            yield return new WaitForSeconds(2f);
            // If stopSpikes runs during the delay, the cycle ends here with activated left set.
            if (canUse == false) yield break;
            spikesCollider.enabled = true;
            spikesUp = true;
            goTime = 0;
            GetComponent<AudioSource>().PlayOneShot(spikeSound);
            yield return new WaitForSeconds(1f);
            spikesCollider.enabled = false;

            yield return new WaitForSeconds(1f);
            spikesUp = false;
            spikesDown = true;
            goTime = 0;
            yield return new WaitForSeconds(1f);
            spikesDown = false;
            goTime = 0;
            activated = false;
        }
    }

    public virtual void stopSpikes()
    {
        Debug.Log("spikes should have stopped");
        var pos = spikes.position;
        // This sets world z, not the local z that Update animates, and the canUse gate keeps a
        // running cycle from moving the spikes back.
        pos.z = -30;
        spikes.position = pos;
        spikesCollider.enabled = false;
        canUse = false;
    }
}
