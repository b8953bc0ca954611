/*
 * Drives a boss that turns in 90-degree steps, watches along its local -X axis for the player and
 * fires projectiles, and rises and sinks when hurt. The turn cycle only runs while canControl is
 * set by startBoss, until beatBoss clears it. Update eases yaw from oldPos to newPos, then
 * checkAttack raycasts: a player hit starts doAttack, anything else makes chooseTurn pick a random
 * side after one second. updateHealth drives the height through goingUp for four seconds.
 */
using UnityEngine;
using System.Collections;

public class spiderBehaviour : MonoBehaviour {
	public int dir;

	private float goTime;
	private bool canMove;
	private bool canControl;
	
	public Animator bossAnimator;
	
	private float oldPos;
	private float newPos;

	public GameObject projectile;

	public Transform spawnPos;

	private bool attacking;
	
	private bool firstTime = true;

	public AudioClip upSound;
	public AudioClip attackSound;
	public AudioClip hurtSound;

	private bool goingUp;
	private float upTime;
	

	/// <summary>
	/// Maps dir 0..3 to a yaw of 0, 90, 180 or 270 degrees; any other value leaves the rotation as
	/// placed.
	/// </summary>
	public void Start (){
		Vector3 angles = transform.eulerAngles;
		
		if (dir == 0){
			angles.y = 0;
			transform.eulerAngles = angles;
		}
		
		if (dir == 1){
			angles.y = 90;
			transform.eulerAngles = angles;
		}
		
		if (dir == 2){
			angles.y = 180;
			transform.eulerAngles = angles;
		}
		
		if (dir == 3){
			angles.y = 270;
			transform.eulerAngles = angles;
		}
	}

	public void Update (){
		if (canControl){
			if (!canMove){
				if (!attacking){
					// At three per second a turn takes about a third of a second; canMove starts
					// false, so the first controlled frames run this branch before the first
					// checkAttack.
					goTime += Time.deltaTime * 3;
					
					float angle = Mathf.LerpAngle(oldPos,newPos, goTime);
					Vector3 angles = transform.eulerAngles;
					angles.y = angle;
					transform.eulerAngles = angles; 
					
					if (goTime > 1){
						canMove = true;
						
						checkAttack();
					}
				}
			}else if (!attacking){
				RaycastHit hit;
				
				// The ray starts one unit below the pivot and only the first collider it meets
				// counts, so anything in between hides the player.
				if (Physics.Raycast (transform.position - new Vector3(0, 1, 0), -transform.right, out hit)){
					if (hit.transform.tag == "Player"){
						StartCoroutine(doAttack());
					}
				}
			}
		}
		

		// Runs whether or not the boss is controlled; height eases from its current value toward 8
		// or 1, and Lerp clamps upTime at 1, so after about four seconds y sits on the target.
		if (goingUp){
			upTime += Time.deltaTime / 4;
			Vector3 upPos = transform.position;
			upPos.y = Mathf.Lerp(transform.position.y, 8, upTime);
			transform.position = upPos;
		}else{
			upTime += Time.deltaTime / 4;
			
			float newY = Mathf.Lerp(transform.position.y, 1, upTime);
			
			Vector3 downPos = transform.position;
			downPos.y = newY;
			transform.position = downPos;
		}
		
	}

	public IEnumerator turnRight (){
		yield return new WaitForSeconds(1); 
		
		// If the per-frame raycast in Update started an attack during the one-second wait, the
		// turn is dropped.
		if (!attacking){
			canMove = false;
			dir += 1;
			
			// Wraps dir, e.g. 3 + 1 = 4 becomes 0.
			if (dir > 3){
				dir -= 4;
			}
			
			setNewPos();
		}
	}

	public IEnumerator turnLeft (){
		yield return new WaitForSeconds(1);
		
		if (!attacking){
			canMove = false;
			dir -= 1;
			
			if (dir < 0){
				dir += 4;
			}
			
			setNewPos();
		}
	}

	public void chooseTurn (){
		if (!attacking){
			int ranTurn = Random.Range(0,2);
			
			if (ranTurn == 0){
				StartCoroutine(turnRight());
			}else{
				StartCoroutine(turnLeft());
			}
		}
	}

	public void checkAttack (){
	
		RaycastHit hit;
		
		if (Physics.Raycast (transform.position - new Vector3(0, 1, 0), -transform.right, out hit)){
			if (hit.transform.tag == "Player"){
				Debug.Log("found player");
				StartCoroutine(doAttack());
			}else{
				chooseTurn();
			}
		}
	}

	/// <summary>
	/// Timeline: one second wind-up, projectile at 1.5 s, animator flag on for 0.25 s, coroutine
	/// ends at 2 s.
	/// </summary>
	public IEnumerator doAttack (){
		attacking = true;
		
		yield return new WaitForSeconds(1);
		
		// If beatBoss ran during the wind-up nothing is fired, but attacking and the turn state
		// are still reset.
		if (canControl){
			StartCoroutine(spawnProjectile());
			
			bossAnimator.SetBool("attacking", true);
			
			yield return new WaitForSeconds(0.25f);
			
			bossAnimator.SetBool("attacking", false);
			
			yield return new WaitForSeconds(0.75f);
		}
		
		attacking = false;
		
		canMove = false;
		// With goTime at 1 the next Update pushes it past 1, so LerpAngle holds newPos and
		// checkAttack runs again at once.
		goTime = 1;
	}

	public void setNewPos (){
		oldPos = transform.eulerAngles.y;
		
		// E.g. dir 3 gives 270; LerpAngle takes the short way round from the current yaw.
		newPos = 90 * dir;
		
		goTime = 0;
	}

	public void startBoss (){
		canControl = true;
	}

	public IEnumerator spawnProjectile (){
		yield return new WaitForSeconds(0.5f); 
		
		GetComponent<AudioSource>().PlayOneShot(attackSound);
		
		if (canControl){
			GameObject getProjectile = (GameObject)Instantiate(projectile, spawnPos.position, Quaternion.Euler( 0, 0, 0));
			
			getProjectile.GetComponent<Rigidbody>().AddForce(-transform.right * 400);
		}
	}

	public void beatBoss (){
		canControl = false;
	}

	/// <summary>
	/// Only positive amounts react; a second call within four seconds resets upTime, but the first
	/// coroutine still clears goingUp when its wait ends.
	/// </summary>
	public IEnumerator updateHealth (int amount){
		if (amount > 0){
			GetComponent<AudioSource>().PlayOneShot(hurtSound);
			GetComponent<AudioSource>().PlayOneShot(upSound);
			
			goingUp = true;
			upTime = 0;
			
			yield return new WaitForSeconds(4);
			
			goingUp = false;
			upTime = 0;
			attacking = false;
			chooseTurn();
		}
	}
}
