/*
 * Moves the player between pipes. At Start, an entrance pipe broadcasts its x/z position into the
 * toadRoom or survivalRoom hierarchy, where any exit pipe stores it through getExitPosition, and
 * getPlayerDir stores a direction. callEvent, which acts once per pipe, sends the player to that
 * stored position with the direction, or from an entrance pipe to a fixed room position. It also
 * marks the map square, and an entrance pipe removes itself 1.5 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class portalPipe : MonoBehaviour
{
    public bool exitPipe;
    public bool forToad = true;
    public bool forSurvival;
    public AudioClip pipeSound;
    private bool used;
    private Vector2 exitPos;
    private int targetDir;

    public virtual void Start()
    {
        if(!exitPipe)
        {
            if(forToad)
            {
                GameObject.Find("toadRoom").BroadcastMessage("getExitPosition", new Vector2(transform.position.x, transform.position.z),SendMessageOptions.DontRequireReceiver);
            }
            if(forSurvival)
            {
                GameObject.Find("survivalRoom").BroadcastMessage("getExitPosition", new Vector2(transform.position.x, transform.position.z),SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual IEnumerator callEvent()
    {
        if (!used)
        {
            // The sound plays before the Player lookup, and used is only set when the player is
            // found, so a call without a player can be retried.
            GetComponent<AudioSource>().PlayOneShot(pipeSound);
            GameObject target = GameObject.Find("Player");
            if (target)
            {
                used = true;
                if (exitPipe)
                {
                    // The z component carries the stored direction instead of a coordinate.
                    target.SendMessage("moveToPosition", new Vector3(exitPos.x, exitPos.y, targetDir),SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    if (forToad)
                    {
                        // forToad picks x 200, otherwise x -200; the z value 4 fills the same slot
                        // an exit pipe uses for direction.
                        target.SendMessage("moveToPosition", new Vector3(200f, 0f, 4f),SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        target.SendMessage("moveToPosition", new Vector3(-200f, 0f, 4f),SendMessageOptions.DontRequireReceiver);
                    }
                    Color squareColor = new Vector4(0f, 0.6f, 0.4f, 1f);
                    transform.parent.transform.BroadcastMessage("activateMapSquare", squareColor,SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // This wait and destroy run on every call from an entrance pipe, even when used was
        // already set.
        if (!exitPipe)
        {
            yield return new WaitForSeconds(1.5f);
            Destroy(gameObject);
        }
    }

    public virtual void getExitPosition(Vector2 pos)
    {
        if(exitPipe)
        {
            Debug.Log("获得出口位置");
            exitPos = new Vector2(pos.x, pos.y);
        }
    }

    public virtual void getPlayerDir(int dir)
    {
        if(exitPipe)
        {
            Debug.Log("获得出口方向");
            // Values above 4 are brought down by 4, for example 6 becomes 2, so inputs from 1 to 8
            // land in 1 to 4.
            if(dir > 4)
            {
                dir -= 4;
            }
            targetDir = dir;
        }
    }
}
