/*
 * Runs a stationary boss that faces one of four yaws and repeats a turn-then-attack cycle.
 * startBoss enables control and sets a target yaw. Update turns toward that yaw over about 2.5 s,
 * then starts doAttack, which swipes when the player is within 3 units and throws a snowball
 * otherwise. After the attack, chooseTurn picks the next turn from whichever side ray in Update
 * last saw the player. beatBoss clears canControl, which stops Update and makes pending swipe and
 * projectile coroutines skip their effects.
 */
using System.Collections;
using  UnityEngine;
using  UnityEngine.UI;

public class yetiBehaviour : MonoBehaviour
{
	public int dir = 0;
	public Animator bossAnimator;
	public GameObject projectile;
	public GameObject spawnParticle;
	public Transform[] spawnPos;
	public Collider swipeCollider;
	public AudioClip swipeSound;
	public AudioClip snowballSound;

	// Private memebers:
	private float goTime = 0;
	private bool canMove  = false;
	private bool canControl = false;
	private float oldPos = 0;
	private float newPos = 0;
	private bool attacking = false;
	private bool firstTime = true;
	private GameObject target;
	private bool lastLeft = false;
	private bool lastRight = false;
	private bool lastForward = true;
	private int lastDir = 0;

	public void  Start ()
	{
		for(int i = 0; i < spawnPos.Length; i++)
		{
			// Spawn points are detached so they keep their world positions while the boss rotates;
			// spawnProjectiles indexes them by dir.
			spawnPos[i].parent = null;
		}

		target = GameObject.Find("Player");

		// dir values 0 to 3 map to yaw 0, 90, 180 and 270 degrees.
		if(dir == 0)
		{
			transform.eulerAngles = (new Vector3(transform.eulerAngles.x, 0f, transform.eulerAngles.z));
		}

		if(dir == 1)
		{
			transform.eulerAngles = (new Vector3(transform.eulerAngles.x, 90f, transform.eulerAngles.z));
		}

		if(dir == 2)
		{
			transform.eulerAngles = (new Vector3(transform.eulerAngles.x, 180f, transform.eulerAngles.z));
		}

		if(dir == 3)
		{
			transform.eulerAngles = (new Vector3(transform.eulerAngles.x, 270f, transform.eulerAngles.z));
		}

		lastDir = dir;
	}

	public void  Update ()
	{
		if(canControl == true)
		{
			if(canMove == false && attacking == false)
			{
				// Dividing by 2.5 makes goTime reach 1 after about 2.5 s. LerpAngle takes the
				// shorter way, so turning from 270 to 0 moves 90 degrees through 360.
				goTime += Time.deltaTime / 2.5f;
				float stepDir = Mathf.LerpAngle(oldPos, newPos, goTime);

				transform.eulerAngles = (new Vector3(transform.eulerAngles.x, stepDir, transform.eulerAngles.z));

				if(goTime > 1f)
				{
					// canMove stays true during the attack, so no turning happens until chooseTurn
					// clears it.
					canMove = true;
					StartCoroutine(doAttack());
				}
			}

			RaycastHit hitLeft = new RaycastHit();

			// Rays start one unit below the pivot. A later ray hitting the player in the same
			// frame overrides an earlier one, and the flags keep their last values when no ray
			// sees the player.
			if (Physics.Raycast(transform.position - (new Vector3(0, 1, 0)), - (transform.forward), out hitLeft))
			{
				if(hitLeft.transform.tag == "Player")
				{
					lastLeft = true;
					lastRight = false;
					lastForward = false;
				}
			}

			RaycastHit hitRight = new RaycastHit();

			if (Physics.Raycast(transform.position - (new Vector3(0, 1, 0)), (transform.forward), out hitRight))
			{
				if(hitRight.transform.tag == "Player")
				{
					lastLeft = false;
					lastRight = true;
					lastForward = false;
				}
			}

			RaycastHit hitUp = new RaycastHit();

			if (Physics.Raycast(transform.position - (new Vector3(0, 1, 0)), - (transform.right), out hitUp))
			{
				if(hitUp.transform.tag == "Player")
				{
					lastLeft = false;
					lastRight = false;
					lastForward = true;
				}
			}
		}
	}

	public void  chooseTurn ()
	{
		if(lastLeft == true)
		{
			turnLeft();
			return;
		}

		if(lastRight == true)
		{
			turnRight();
			return;
		}

		if(lastForward == true)
		{
			attackOnly();
			return;
		}
	}

	public void  turnRight ()
	{
		canMove = false;

		dir++;

		// Wraps dir around, so 3 + 1 = 4 becomes 0.
		if(dir > 3)
		{
			dir = dir - 4;
		}

		lastDir = dir;

		setNewPos();
	}

	public void  turnLeft ()
	{
		canMove = false;

		dir--;

		if(dir < 0)
		{
			// Wraps dir around, so 0 - 1 = -1 becomes 3.
			dir = dir + 4;
		}

		setNewPos();
	}

	public void  attackOnly ()
	{
		canMove = false;

		oldPos = transform.eulerAngles.y;

		// With old and new yaw equal, Update waits the full 2.5 s without turning before attacking
		// again.
		newPos = transform.eulerAngles.y;

		goTime = 0;
	}

	public void  setNewPos ()
	{
		oldPos = transform.eulerAngles.y;
		newPos = 90 * dir;

		goTime = 0;
	}

	public void  startBoss ()
	{
		canControl = true;
		// The first turn lerps from the facing Start set, not from yaw 0.
		setNewPos();
	}

	public IEnumerator doAttack ()
	{
		if(canControl == true)
		{
			float distance = Vector3.Distance(transform.position, target.transform.position);
			
			Debug.Log("Distance: " + distance);
			
			attacking = true;
			
			if(distance < 3)
			{
				// The swipe collider is live from 0.5 s to 0.625 s after this point, and the whole
				// swipe attack lasts 3 s.
				StartCoroutine(enableSwordCollider());

				bossAnimator.SetBool("swipeAttack", true);

				yield return new WaitForSeconds(0.25f);

				bossAnimator.SetBool("swipeAttack", false);

				yield return new WaitForSeconds(2.75f);
			}

			else
			{
				// The snowball appears 0.75 s after this point, and the whole snowball attack
				// lasts 2.75 s.
				StartCoroutine(spawnProjectiles());

				bossAnimator.SetBool("snowballAttack", true);
				
				yield return new WaitForSeconds(0.25f);
				
				bossAnimator.SetBool("snowballAttack", false);
				
				yield return new WaitForSeconds(2.5f);	
			}

			attacking = false;
			
			// chooseTurn clears canMove, so Update starts the next turn.
			chooseTurn();
		}
	}

	public IEnumerator enableSwordCollider ()
	{
		yield return new WaitForSeconds(0.35f);

		GetComponent<AudioSource>().PlayOneShot(swipeSound);

		yield return new WaitForSeconds(0.15f);

		if(canControl == true)
		{
			swipeCollider.enabled = true;

			yield return new WaitForSeconds(0.125f);

			swipeCollider.enabled = false;
		}
	}

	public IEnumerator spawnProjectiles ()
	{
		yield return new WaitForSeconds(0.75f);

		int spawnDir = dir;

		if(canControl == true)
		{
			Instantiate (spawnParticle, spawnPos[spawnDir].position, Quaternion.Euler(-90, 0, 0));
			Instantiate (projectile, spawnPos[spawnDir].position, Quaternion.Euler(0, 0, 0));
			GetComponent<AudioSource>().PlayOneShot(snowballSound);
			// Shakes the camera through any receiver on the player object and its children, with
			// no error if none exists.
			target.BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);	
		}
	}


	public void  beatBoss ()
	{
		canControl = false;
	}
}
