/*
 * Drives a stationary boss that faces one of four yaws and, once startBoss enables control,
 * alternates between turning and attacking. Update eases the yaw toward a target angle and then
 * starts doAttack. doAttack picks a sword strike when the player is within 3 units, or a fan of
 * thrown projectiles otherwise. When the attack ends it calls chooseTurn, which sets a new target
 * and clears canMove, so Update eases again and the cycle repeats. Raycasts each frame record the
 * side where the player was last seen, and that record decides the next turn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class skeletonBehaviour : MonoBehaviour
{
	/// <summary>
	/// Facing index from 0 to 3. The yaw is 90 degrees times this value, so 1 faces 90 and 3 faces
	/// 270.
	/// </summary>
	public int dir;
	public Animator bossAnimator;
	public GameObject projectile;
	public GameObject spawnParticle;
	public Transform spawnPos;
	public Collider swordCollider;
	public AudioClip swordSound;
	public AudioClip boneSound;
	private float goTime = 0;
	/// <summary>
	/// False while Update is easing toward newPos. It becomes true when the turn finishes, so each
	/// turn starts exactly one attack.
	/// </summary>
	private bool canMove = false;
	private bool canControl = false;
	private float oldPos = 0;
	private float newPos = 0;
	private bool attacking = false;
	private bool firstTime = true;
	private GameObject target;
	/// <summary>
	/// Exactly one of these three flags is true at any time. Each ray that hits the player sets one
	/// and clears the other two, and the flags keep their values between sightings, so chooseTurn
	/// always has a branch to take.
	/// </summary>
	private bool lastLeft = false;
	private bool lastRight = false;
	private bool lastForward = true;
	private int lastDir = 0;
	
	// Use this for initialization
	public virtual void Start ()
	{
		target = GameObject.Find("Player");
		if (dir == 0)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
		}
		if (dir == 1)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
		}
		if (dir == 2)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
		}
		if (dir == 3)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
		}
		lastDir = dir;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (canControl)
		{
			if (!canMove && !attacking)
			{
				// Dividing by 2.5 makes each turn last 2.5 seconds. LerpAngle takes the shorter
				// way round, so a turn from 270 to 0 moves through 90 degrees rather than 270.
				goTime += Time.deltaTime/2.5f;
				var lerp = Mathf.LerpAngle(oldPos, newPos, goTime);
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, lerp, transform.eulerAngles.z);
				if (goTime > 1)
				{
					canMove = true;
					StartCoroutine(doAttack());
				}
			}
			// All three rays start one unit below the pivot. They run in order, so if more than
			// one sees the player in the same frame, the last check wins.
			RaycastHit detectLeft = new RaycastHit();
			if (Physics.Raycast(transform.position - new Vector3(0, 1, 0), -transform.forward, out detectLeft))
			{
				if (detectLeft.transform.tag == "Player")
				{
					lastLeft = true;
					lastRight = false;
					lastForward = false;
				}	
			}
			RaycastHit detectRight = new RaycastHit();
			if (Physics.Raycast(transform.position - new Vector3(0, 1, 0), transform.forward, out detectRight))
			{
				if (detectRight.transform.tag == "Player")
				{
					lastLeft = false;
					lastRight = true;
					lastForward = false;
				}	
			}
			// -transform.right is treated as the facing direction, the same direction the straight
			// projectile is thrown.
			RaycastHit detectForward = new RaycastHit();
			if (Physics.Raycast(transform.position - new Vector3(0, 1, 0), -transform.right, out detectForward))
			{
				if (detectForward.transform.tag == "Player")
				{
					lastLeft = false;
					lastRight = false;
					lastForward = true;
				}
			}
		}
	}
	
	public virtual void chooseTurn()
	{
		if (lastLeft)
		{
			turnLeft();
		}
		else if (lastRight)
		{
			turnRight();
		}
		else if (lastForward)
		{
			attackOnly();
		}
	}
	
	/// <summary>
	/// Wraps the index, so turning right from 3 gives 4 - 4 = 0 and a target yaw of 0.
	/// </summary>
	public virtual void turnRight()
	{
		canMove = false;
		dir += 1;
		if (dir > 3)
		{
			dir -= 4;
		}
		lastDir = dir;
		setNewPos();
	}
	
	public virtual void turnLeft()
	{
		canMove = false;
		dir -= 1;
		if (dir < 0)
		{
			dir += 4;
		}
		setNewPos();
	}
	
	/// <summary>
	/// Uses the current yaw as both ends of the ease, so the boss holds still for the usual 2.5
	/// seconds and then attacks again.
	/// </summary>
	public virtual void attackOnly()
	{
		canMove = false;
		oldPos = transform.eulerAngles.y;
		newPos = transform.eulerAngles.y;
		goTime = 0;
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
		if (canControl)
		{
			var distance = Vector3.Distance(transform.position, target.transform.position);
			Debug.Log("Distance: " + distance);
			attacking = true;
			// A melee cycle lasts 0.25 + 2.75 = 3 seconds and a projectile cycle lasts 0.25 + 2.5
			// = 2.75 seconds before the next turn is chosen. The animator bool is raised for only
			// 0.25 seconds to trigger the clip.
			if (distance < 3)
			{
				//Melee
				StartCoroutine(enableSwordCollider());
				bossAnimator.SetBool("swordAttack", true);
				yield return new WaitForSeconds(0.25f);
				bossAnimator.SetBool("swordAttack", false);
				yield return new WaitForSeconds(2.75f);
			}
			else
			{
				//Projectile
				StartCoroutine(spawnProjectiles());
				bossAnimator.SetBool("boneAttack", true);
				yield return new WaitForSeconds(0.25f);
				bossAnimator.SetBool("boneAttack", false);
				yield return new WaitForSeconds(2.5f);
			}
			attacking = false;
			chooseTurn();
		}
	}
	
	/// <summary>
	/// The sword collider is live only from 0.5 to 0.625 seconds after the swing starts. It is not
	/// enabled at all if beatBoss cleared canControl in the meantime.
	/// </summary>
	public virtual IEnumerator enableSwordCollider()
	{
		yield return new WaitForSeconds(0.25f);
		GetComponent<AudioSource>().PlayOneShot(swordSound);
		yield return new WaitForSeconds(0.25f);
		if (canControl)
		{
			swordCollider.enabled = true;
			yield return new WaitForSeconds(0.125f);
			swordCollider.enabled = false;		
		}
	}
	
	public virtual IEnumerator spawnProjectiles()
	{
		yield return new WaitForSeconds(0.75f);
		if (canControl)
		{
			Instantiate(spawnParticle, spawnPos.position, Quaternion.Euler(-90, 0, 0));
			GetComponent<AudioSource>().PlayOneShot(boneSound);
			target.BroadcastMessage("doCameraShake", 1f, SendMessageOptions.DontRequireReceiver);
			GameObject proj1 = (GameObject)Instantiate(projectile, spawnPos.position, Quaternion.Euler(0,0,0));
			proj1.GetComponent<Rigidbody>().AddForce(-transform.right * 400);
			
			GameObject proj2 = (GameObject)Instantiate(projectile, spawnPos.position, Quaternion.Euler(0,0,0));
			// All three throws use a force of 400. They spread at 0 degrees and at 45 degrees
			// either side of -transform.right, because each diagonal is normalized before it is
			// scaled.
			var leftDiagonal = (-transform.right + transform.forward).normalized * 400;
			proj2.GetComponent<Rigidbody>().AddForce(leftDiagonal);
			
			GameObject proj3 = (GameObject)Instantiate(projectile, spawnPos.position, Quaternion.Euler(0,0,0));
			var rightDiagonal = (-transform.right - transform.forward).normalized * 400;
			proj3.GetComponent<Rigidbody>().AddForce(rightDiagonal);
		}
	}
	
	public virtual void beatBoss()
	{
		canControl = false;
	}
}
