/*
 * Turns a boss a quarter step to the right every three seconds and, after every turn but the
 * first, either spawns an enemy or fires a projectile. Update drives the turn, turnRight picks the
 * next facing and starts doAttack, and doAttack's attacking flag pauses the turn for one second.
 * Spawned enemies go into enemyLimit, whose length caps how many can be alive at once. beatBoss
 * stops control and destroys the spawned enemies that are still alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class medusaBehaviour : MonoBehaviour
{
    public int dir;
    public Animator bossAnimator;
    public GameObject[] enemyLimit;
    public Transform[] spawnTargets;
    public GameObject enemyPrefab;
    public GameObject projectile;
    public Transform spawnPos;
    public Transform particlePos;
    public GameObject spitParticle;
    public AudioClip spitSound;
    public AudioClip stoneSound;

    private float goTime;
    private bool canMove = true;
    private bool canControl;
    private float oldPos;
    private float newPos;
    private bool attacking;
    private bool firstTime = true;

    public virtual void Start()
    {
        var i = 0;
        for (i = 0; i < spawnTargets.Length; i++)
        {
            // Detaching the spawn points keeps them fixed in the world instead of turning with the
            // boss.
            spawnTargets[i].parent = null;
        }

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
    }

    public virtual void Update()
    {
        if (canControl)
        {
            // canMove starts true, so the first controlled frame only sets up a turn; later turns
            // start from the lerp branch below.
            if (canMove == true)
            {
                turnRight();
            }
            else if (attacking == false)
            {
                goTime += Time.deltaTime / 3f;
                var euler = transform.eulerAngles;
                euler.y = Mathf.LerpAngle(oldPos, newPos, goTime);
                transform.eulerAngles = euler;
                if (goTime > 1f)
                {
                    canMove = true;
                    turnRight();
                }
            }
        }
    }

    public virtual void turnRight()
    {
        canMove = false;
        dir++;
        if (dir > 3)
        {
            dir -= 4;
        }

        setNewPos();
        if (firstTime == true)
        {
            firstTime = false;
        }
        else
        {
            StartCoroutine(doAttack());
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

    public virtual IEnumerator doAttack()
    {
        var randAttack = UnityEngine.Random.Range(0, 2);
        if (randAttack == 0)
        {
            StartCoroutine(spawnEnemy());
        }
        else
        {
            StartCoroutine(spawnProjectile());
        }

        // StartCoroutine runs this body up to its first yield at once, so attacking is already set
        // when turnRight returns to Update.
        attacking = true;
        bossAnimator.SetBool("attacking", true);
        yield return new WaitForSeconds(0.25f);
        bossAnimator.SetBool("attacking", false);
        yield return new WaitForSeconds(0.75f);
        attacking = false;
    }

    public virtual IEnumerator spawnEnemy()
    {
        for (var i = 0; i < enemyLimit.Length; i++)
        {
            // A slot counts as free when it is empty or when its enemy has been destroyed, since
            // Unity objects test false once destroyed.
            if (!enemyLimit[i])
            {
                yield return new WaitForSeconds(0.5f);
                if (!canControl) yield break;
                GetComponent<AudioSource>().PlayOneShot(spitSound);
                Instantiate(spitParticle, particlePos.position, particlePos.rotation);
                // spawnTargets is indexed by dir, so it needs an entry for each facing value that
                // dir takes.
                var getEnemy = (GameObject) Instantiate(enemyPrefab, spawnTargets[dir].position,
                    Quaternion.Euler(0, 0, 0));
                Debug.Log(spawnTargets[dir].name);
                enemyLimit[i] = getEnemy;
                yield break;
            }
        }

        // When every slot is filled, the attack falls back to a projectile.
        StartCoroutine(spawnProjectile());
    }

    public virtual IEnumerator spawnProjectile()
    {
        yield return new WaitForSeconds(0.5f);
        // Both spawn paths wait half a second and then give up if the boss was beaten in the
        // meantime.
        if (!canControl) yield break;
        GetComponent<AudioSource>().PlayOneShot(stoneSound);
        var getProjectile = (GameObject) Instantiate(this.projectile, spawnPos.position, Quaternion.Euler(0, 0, 0));
        // AddForce uses the default force mode, pushing 400 units along the boss's -right axis.
        getProjectile.GetComponent<Rigidbody>().AddForce(-transform.right * 400f);
    }

    public virtual void beatBoss()
    {
        canControl = false;
        for (var i = 0; i < enemyLimit.Length; i++)
        {
            if (enemyLimit[i])
            {
                Destroy(enemyLimit[i]);
            }

        }
    }
}
