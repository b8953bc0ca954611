/*
 * Shows the arrow child whenever the bow wakes or is enabled, and each usedBow call hides it for a
 * quarter second through resetArrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class bow : MonoBehaviour
{
    public GameObject arrow;
    
    public virtual void Awake()
    {
        arrow.SetActive(true);
    }

    public virtual void OnEnable()
    {
        arrow.SetActive(true);
    }

    public virtual void usedBow()
    {
        StartCoroutine(resetArrow());
    }

    public virtual IEnumerator resetArrow()
    {
        arrow.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        arrow.SetActive(true);
    }
}
