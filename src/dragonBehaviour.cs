/*
 * Drives a boss that turns in quarter steps about its vertical axis and attacks a player object
 * found by name. Update eases toward the yaw set by setNewPos over four seconds and attacks when a
 * turn ends, while the coroutines started from chooseTurn begin the next turn. Three rays each
 * frame record which side the player was last seen on, and chooseTurn turns toward that side or
 * checks the front. The shared attacking and flameThrowing flags freeze turning during a bite and
 * make turns random while flames run, and nothing moves until startBoss sets canControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class dragonBehaviour : MonoBehaviour
{
    /// <summary>
    /// Facing index from 0 to 3, where each step is 90 degrees of yaw; the turn methods wrap it, so
    /// 3 plus one becomes 0.
    /// </summary>
    public int dir;
    public Animator bossAnimator;
    public GameObject biteCollider;
    public GameObject[] flameThrowers;
    public AudioClip attackSound;
    public AudioClip startFlameSound;
    public AudioClip hurtSound;
    public GameObject flameSound;

    private float goTime;
    private bool canMove;
    private bool canControl;
    private float oldPos;
    private float newPos;
    private bool attacking;
    private bool firstTime = true;
    private bool flameThrowing;
    private GameObject target;
    /// <summary>
    /// Exactly one of these three is true at any time, because every block that sets one also
    /// clears the other two. They keep the last side the player was seen on after the rays stop
    /// hitting it.
    /// </summary>
    private bool lastLeft;
    private bool lastRight;
    private bool lastForward = true;

    public virtual void Start()
    {
        target = GameObject.Find("Player");
        if (dir == 0)
        {
            var euler = transform.eulerAngles;
            euler.y = 0;
            transform.eulerAngles = euler;
        }

        if (dir == 1)
        {
            var euler = transform.eulerAngles;
            euler.y = 90;
            transform.eulerAngles = euler;
        }

        if (dir == 2)
        {
            var euler = transform.eulerAngles;
            euler.y = 180;
            transform.eulerAngles = euler;
        }

        if (dir == 3)
        {
            var euler = transform.eulerAngles;
            euler.y = 270;
            transform.eulerAngles = euler;
        }
    }

    public virtual void Update()
    {
        if (canControl)
        {
            if (canMove == false)
            {
                if (attacking == false)
                {
                    // Dividing by four makes each quarter turn take four seconds of play time.
                    goTime += Time.deltaTime / 4;
                    var euler = transform.eulerAngles;
                    euler.y = Mathf.LerpAngle(oldPos, newPos, goTime);
                    transform.eulerAngles = euler;
                    if (goTime > 1f)
                    {
                        canMove = true;
                        if (attacking == false && flameThrowing == false)
                        {
                            doAttack();
                        }
                        else if (attacking == false)
                        {
                            chooseTurn();
                        }
                    }
                }
            }
            else if (attacking == false)
            {
                chooseTurn();
            }

            // The rays along -forward and forward mark the player as being to the left and to the
            // right, and the ray along -right marks it as in front. When several rays hit the
            // player in one frame, the later check wins, so front beats right and right beats
            // left.
            RaycastHit hitLeft;
            if (Physics.Raycast(transform.position - new Vector3(0, 0, 0f), -transform.forward, out hitLeft) &&
                hitLeft.transform.tag == "Player")
            {
                lastLeft = true;
                lastRight = false;
                lastForward = false;
            }

            RaycastHit hitRight;
            if (Physics.Raycast(transform.position - new Vector3(0, 0, 0f), transform.forward, out hitRight) &&
                hitRight.transform.tag == "Player")
            {
                lastLeft = false;
                lastRight = true;
                lastForward = false;
            }

            RaycastHit hitForward;
            if (Physics.Raycast(transform.position - new Vector3(0, 0, 0), -transform.right, out hitForward) &&
                hitForward.transform.tag == "Player")
            {
                Debug.Log("got last forward");
                lastLeft = false;
                lastRight = false;
                lastForward = true;
            }
        }
    }

    public virtual IEnumerator turnRight()
    {
        // While flames are running, the turn starts at once, so the boss sweeps its fire;
        // otherwise it waits one second first.
        if (flameThrowing == false)
        {
            yield return new WaitForSeconds(1f);
        }

        if (attacking == false)
        {
            canMove = false;
            dir++;
            // Example: dir 3 becomes 4 and wraps to 0, so newPos is 0. LerpAngle then covers the
            // last 90 degrees from 270 instead of spinning back through the whole circle.
            if (dir > 3)
            {
                dir -= 4;
            }

            setNewPos();
        }
    }

    public virtual IEnumerator turnLeft()
    {
        if (flameThrowing == false)
        {
            yield return new WaitForSeconds(1f);
        }

        if (attacking == false)
        {
            canMove = false;
            dir--;
            if (dir < 0)
            {
                dir += 4;
            }

            setNewPos();
        }
    }

    public virtual void chooseTurn()
    {
        if (flameThrowing == true)
        {
            var randNum = UnityEngine.Random.Range(0, 2);
            if (randNum == 0)
            {
                StartCoroutine(turnRight());
            }
            else
            {
                StartCoroutine(turnLeft());
            }
        }
        else if (attacking == false)
        {
            if (lastLeft == true)
            {
                StartCoroutine(turnLeft());
            }
            else if (lastRight == true)
            {
                StartCoroutine(turnRight());
            }
            else if (lastForward == true)
            {
                checkAttack();
            }
        }
    }

    public virtual void checkAttack()
    {
        RaycastHit info;
        // The ray starts one unit below the pivot. A ray that hits nothing does nothing, and a hit
        // on anything other than the player hands control back to chooseTurn.
        if (Physics.Raycast(transform.position - new Vector3(0, 1, 0), -transform.right, out info))
        {
            if (info.transform.tag == "Player")
            {
                Debug.Log("found player");
                doAttack();
            }
            else
            {
                chooseTurn();
            }
        }
    }

    public virtual void doAttack()
    {
        var distance = Vector3.Distance(transform.position, target.transform.position);
        if (distance < 3f)
        {
            StartCoroutine(biteAttack());
        }
        else
        {
            StartCoroutine(flameAttack());
        }
    }

    public virtual IEnumerator flameAttack()
    {
        // Setting flameThrowing first blocks new bites and makes Update and chooseTurn choose
        // random turns for the whole attack.
        flameThrowing = true;
        attacking = false;
        GetComponent<AudioSource>().PlayOneShot(startFlameSound);
        yield return new WaitForSeconds(0.5f);
        // The 6.5 passed here matches the half-second wait below plus the six-second flame phase.
        this.flameSound.SendMessage("doFlameSound", 6.5f,SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(0.5f);
        // If the boss is beaten within this first second, the flames are never lit and
        // flameThrowing stays set.
        if (canControl)
        {
            for (var i = 0; i < flameThrowers.Length; i++)
            {
                flameThrowers[i].SetActive(true);
            }

            bossAnimator.SetBool("biteAttack", false);
            bossAnimator.SetBool("flameAttack", true);
            yield return new WaitForSeconds(6f);
            bossAnimator.SetBool("flameAttack", false);

            for (var i = 0; i < flameThrowers.Length; i++)
            {
                flameThrowers[i].SetActive(false);
            }

            yield return new WaitForSeconds(2f);
            flameThrowing = false;
        }
    }

    public virtual IEnumerator biteAttack()
    {
        if (flameThrowing == false)
        {
            // Setting attacking stops the turn lerp in Update and makes both turn coroutines skip
            // their turn for the whole bite.
            attacking = true;
            yield return new WaitForSeconds(1f);
            if (canControl)
            {
                bossAnimator.SetBool("flameAttack", false);
                bossAnimator.SetBool("biteAttack", true);
                GetComponent<AudioSource>().PlayOneShot(attackSound);
                yield return new WaitForSeconds(0.5f);
                biteCollider.SetActive(true);
                bossAnimator.SetBool("biteAttack", false);
                yield return new WaitForSeconds(0.25f);
                biteCollider.SetActive(false);
                yield return new WaitForSeconds(0.25f);
                attacking = false;
                canMove = false;
                // With canMove false and goTime at 1, the next Update pushes goTime past 1, snaps
                // to newPos and calls doAttack again. The boss therefore keeps biting while the
                // player stays within 3 units.
                goTime = 1f;
            }
        }
    }

    public virtual void setNewPos()
    {
        oldPos = transform.eulerAngles.y;
        newPos = 90 * dir;
        goTime = 0;
    }

    public virtual void startBoss()
    {
        canControl = true;
    }

    public virtual void beatBoss()
    {
        canControl = false;
    }

    public virtual void updateHealth(int amount)
    {
        if (amount > 0)
        {
            GetComponent<AudioSource>().PlayOneShot(hurtSound);
        }
    }
}
