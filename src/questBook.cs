/*
 * Animates a quest book opening and closing, and starts a new quest. openBook sets isOpen and asks
 * the questManager to start a quest. After 3 s it switches to closing with goTime reset, and 0.5 s
 * later it tells the parent hierarchy to put the item away. Meanwhile Update eases the book's yaw
 * by +90 degrees, swings the hinges to ±60 degrees and slides it 1.2 back in z, and then eases
 * everything back to the pose captured at Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class questBook : MonoBehaviour
{
    public Transform leftHinge;
    public Transform rightHinge;
    private bool isOpen;
    private bool close;
    private float goTime;
    private float origAngle;
    private float origPos;

    public virtual void Start()
    {
        // The rest pose is captured once, and both phases ease toward or back to it.
        origAngle = transform.localEulerAngles.y;
        origPos = transform.localPosition.z;
    }

    public virtual void Update()
    {
        if (isOpen)
        {
            if (!close)
            {
                // t grows by 0.5 per second and lerps from the current value each frame, so motion
                // is fast at first and reaches the target exactly after 2 s, which fits inside the
                // 3 s open phase.
                goTime += Time.deltaTime * 0.5f;
                Vector3 bookAngles = transform.localEulerAngles;
                // LerpAngle takes the short way around 360, so the y angle reading back as 0–360
                // does not cause a long spin.
                bookAngles.y = Mathf.LerpAngle(bookAngles.y, origAngle + 90, goTime);
                transform.localEulerAngles = bookAngles;
                Vector3 leftAngles = leftHinge.localEulerAngles;
                leftAngles.y = Mathf.LerpAngle(leftAngles.y, 60f, goTime);
                leftHinge.localEulerAngles = leftAngles;
                Vector3 rightAngles = rightHinge.localEulerAngles;
                rightAngles.y = Mathf.LerpAngle(rightAngles.y, -60f, goTime);
                rightHinge.localEulerAngles = rightAngles;
                Vector3 bookPos = transform.localPosition;
                bookPos.z = Mathf.Lerp(bookPos.z, origPos - 1.2f, goTime);
                transform.localPosition = bookPos;
            }
            if(close)
            {
                // The closing phase restarts goTime at 0 and has only 0.5 s before putAwayItem, so
                // t reaches about 0.25, but re-lerping from the current pose each frame still
                // covers most of the distance.
                goTime += Time.deltaTime * 0.5f;
                Vector3 bookAngles = transform.localEulerAngles;
                bookAngles.y = Mathf.LerpAngle(bookAngles.y, origAngle, goTime);
                transform.localEulerAngles = bookAngles;
                Vector3 leftAngles = leftHinge.localEulerAngles;
                leftAngles.y = Mathf.LerpAngle(leftAngles.y, 0, goTime);
                leftHinge.localEulerAngles = leftAngles;
                Vector3 rightAngles = rightHinge.localEulerAngles;
                rightAngles.y = Mathf.LerpAngle(rightAngles.y, 0, goTime);
                rightHinge.localEulerAngles = rightAngles;
                Vector3 bookPos = transform.localPosition;
                bookPos.z = Mathf.Lerp(bookPos.z, origPos, goTime);
                transform.localPosition = bookPos;
            }
        }
    }

    public virtual IEnumerator openBook()
    {
        isOpen = true;
        GameObject getManager = GameObject.Find("questManager");
        if(getManager)
        {
            questManager manager = getManager.GetComponent<questManager>();
            StartCoroutine(manager.startNewQuest());
        }
        // The closing flag and goTime reset must come together so the return animation starts from
        // t 0.
        yield return new WaitForSeconds(3f);
        close = true;
        goTime = 0;
        yield return new WaitForSeconds(0.5f);
        transform.parent.BroadcastMessage("putAwayItem");
    }
}
