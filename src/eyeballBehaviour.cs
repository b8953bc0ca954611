/*
 * Turns a floating eye boss in quarter steps of 4.5 seconds each, switching its laser on or off at
 * random with every new step. Once startBoss runs, the eye also sinks from height 5 to height 1
 * over two seconds while it keeps turning. Health reported through totalHealth and updateHealth
 * switches it to one-way turning with the laser always on at half health, and stops it at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class eyeballBehaviour : MonoBehaviour
{
    public GameObject laser;
    public int dir;

    private float goTime;
    /// <summary>
    /// Starts true so the first controlled frame picks a turn. After that, each finished turn picks
    /// the next one in the same frame, so this branch does not run again.
    /// </summary>
    private bool canMove = true;
    private bool canControl;
    private float oldPos;
    private float newPos;
    private int health;
    private int currentHealth;
    private bool alwaysSpinning;
    private bool goingDown;
    private float downTime;

    public virtual void Start()
    {
        if (dir == 0)
        {
            var euler = transform.eulerAngles;
            euler.y = 0;
            transform.eulerAngles = euler;
        }

        if (dir == 1)
        {
            var euler2 = transform.eulerAngles;
            euler2.y = 90;
            transform.eulerAngles = euler2;
        }

        if (dir == 2)
        {
            var euler3 = transform.eulerAngles;
            euler3.y = 180;
            transform.eulerAngles = euler3;
        }

        if (dir == 3)
        {
            var euler4 = transform.eulerAngles;
            euler4.y = 270;
            transform.eulerAngles = euler4;
        }

        var pos = transform.position;
        pos.y = 5f;
        transform.position = pos;
    }

    public virtual void Update()
    {
        if (canControl)
        {
            if (canMove)
            {
                if (alwaysSpinning == false)
                {
                    chooseRandomDir();
                }
                else
                {
                    keepSpinning();
                }
            }
            else
            {
                // Dividing by 4.5 makes each quarter turn last 4.5 seconds.
                goTime += Time.deltaTime / 4.5f;
                var euler = transform.eulerAngles;
                euler.y = Mathf.LerpAngle(oldPos, newPos, goTime);
                transform.eulerAngles = euler;
                if (goTime > 1f)
                {
                    canMove = true;
                    if (alwaysSpinning == false)
                    {
                        chooseRandomDir();
                    }
                    else
                    {
                        keepSpinning();
                    }
                }
            }

            if (goingDown == true)
            {
                downTime += Time.deltaTime / 2;
                var pos = transform.position;
                // Lerp clamps, so once downTime reaches 1 the eye stays at height 1.
                pos.y = Mathf.Lerp(5f, 1f, downTime);
                transform.position = pos;
                if (downTime >= 1f)
                {
                    goingDown = false;
                }
            }
        }
    }

    public virtual void chooseRandomDir()
    {
        canMove = false;
        // Range(0, 2) yields 0 or 1, so the eye turns one step either way with even odds. The
        // laser gets its own separate coin flip below.
        var randDir = UnityEngine.Random.Range(0, 2);
        if (randDir == 0)
        {
            dir--;
        }

        if (randDir == 1)
        {
            dir++;
        }

        // Example: dir 0 minus one is -1, which wraps to 3, a yaw of 270.
        if (dir < 0)
        {
            dir += 4;
        }

        if (dir > 3)
        {
            dir -= 4;
        }

        setNewPos();
        var rand = UnityEngine.Random.Range(0, 2);
        if (rand == 0)
        {
            laser.SetActive(true);
        }
        else
        {
            laser.SetActive(false);
        }
    }

    public virtual void keepSpinning()
    {
        canMove = false;
        dir--;
        if (dir < 0)
        {
            dir += 4;
        }

        setNewPos();
        laser.SetActive(true);
    }

    public virtual void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        newPos = 90 * dir;
        goTime = 0;
    }

    public virtual void totalHealth(int amount)
    {
        health = amount;
        currentHealth = health;
    }

    public virtual void updateHealth(int amount)
    {
        // At zero or below, the laser goes off and Update stops driving the eye.
        if (amount <= 0)
        {
            laser.SetActive(false);
            canControl = false;
        }

        currentHealth = amount;
        // Dividing by 2f keeps the half exact. With health 9 the limit is 4.5, so a value of 4
        // starts the spinning and 5 does not.
        if (currentHealth <= health / 2f)
        {
            alwaysSpinning = true;
        }
    }

    public virtual void startBoss()
    {
        canControl = true;
        goingDown = true;
    }
}
