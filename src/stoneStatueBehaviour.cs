/*
 * Runs a statue boss that turns toward the side where the player was last seen and slams, sending
 * a ground projectile along its local -X axis. While canControl is set, Update eases the yaw over
 * three seconds and then starts doAttack, and every frame three raycasts record where the player
 * is. doAttack calls chooseTurn, which turns or re-arms the timer, so the cycle repeats until
 * beatBoss clears control and stops the pressure plates' spikes.
 */
using UnityEngine;
using System.Collections;

public class stoneStatueBehaviour : MonoBehaviour {
	public int dir;
	
	private float goTime;
	private bool canMove;
	private bool canControl;
	
	public Animator bossAnimator;
	
	private float oldPos;
	private float newPos;
	
	public GameObject[] pressurePlates;
	public GameObject projectile;
	public Transform spawnPos;
	
	private bool attacking;
	
	private bool firstTime = true;
	
	private GameObject target;
	
	/// <summary>
	/// Each ray hit sets exactly one of these three flags and clears the others, and lastForward
	/// starts true, so exactly one is always set and chooseTurn always acts.
	/// </summary>
	private bool lastLeft;
	private bool lastRight;
	private bool lastForward = true;
	private int lastDir;
	

	public void Start (){
		target = GameObject.Find("Player");
	
		for (int i = 0; i < pressurePlates.Length; i++){
			// Unparenting keeps the plates from following the statue as it rotates.
			pressurePlates[i].transform.parent = null;
		}
	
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
		
		lastDir = dir;
	}

	public void Update (){
		if (canControl){
			if (!canMove && !attacking){
					// At a third per second a turn, or the attackOnly pause, lasts three seconds
					// before doAttack.
					goTime += Time.deltaTime / 3;
					
					float angle = Mathf.LerpAngle(oldPos,newPos, goTime);
					Vector3 angles = transform.eulerAngles;
					angles.y = angle;
					transform.eulerAngles = angles; 
					
					if (goTime > 1){
						canMove = true;
						
						StartCoroutine(doAttack());
					}
				}
			
			RaycastHit hitLeft;
			
			if (Physics.Raycast (transform.position - new Vector3(0, 1, 0), -transform.forward, out hitLeft)){
				if (hitLeft.transform.tag == "Player"){
					lastLeft = true;
					lastRight = false;
					lastForward = false;
				}
			}
			
			RaycastHit hitRight;
			
			if (Physics.Raycast (transform.position - new Vector3(0, 1, 0), transform.forward, out hitRight)){
				if (hitRight.transform.tag == "Player"){
					lastLeft = false;
					lastRight = true;
					lastForward = false;
				}
			}
			
			
			RaycastHit hitForward;
			
			// Checked last, so when several rays see the player in one frame, forward wins.
			if (Physics.Raycast (transform.position - new Vector3(0, 1, 0), -transform.right, out hitForward)){
				if (hitForward.transform.tag == "Player"){
					lastLeft = false;
					lastRight = false;
					lastForward = true;
				}
			}
		}
	}
	
	public void chooseTurn (){
	
		if (lastLeft){
			turnLeft();
		}else if (lastRight){
			turnRight();
		}else if (lastForward){
			// Keeps the yaw but resets goTime, so the statue waits another three seconds and
			// attacks again without turning.
			attackOnly();
		}
	}

	public void turnRight (){
		canMove = false;
		dir += 1;
		
		if (dir > 3){
			dir -= 4;
		}
		
		lastDir = dir;
		
		setNewPos();
	}

	public void turnLeft (){
		canMove = false;
		dir -= 1;
		
		if (dir < 0){
			dir += 4;
		}
		
		setNewPos();
	}
	
	public void attackOnly (){
		canMove = false;
		
		oldPos = transform.eulerAngles.y;
		newPos = transform.eulerAngles.y;
		
		goTime = 0;
	}

	public void setNewPos (){
		oldPos = transform.eulerAngles.y;
		
		newPos = 90 * dir;
		
		goTime = 0;
	}

	public void startBoss (){
		canControl = true;
	}

	/// <summary>
	/// The 0.25 s and 2.75 s waits make each attack last three seconds before the next choice; the
	/// projectile appears at 0.5 s.
	/// </summary>
	public IEnumerator doAttack (){
		StartCoroutine(spawnParticle());
		
		attacking = true;
			
		bossAnimator.SetBool("attacking", true);
		
		yield return new WaitForSeconds(0.25f);
		
		bossAnimator.SetBool("attacking", false);
		
		yield return new WaitForSeconds(2.75f);
		
		attacking = false;
		
		chooseTurn();
	}
	
	public IEnumerator spawnParticle (){
		yield return new WaitForSeconds(0.5f); 
		if (!canControl) yield break;
		
		target.BroadcastMessage("doCameraShake", 1.0f, SendMessageOptions.DontRequireReceiver);
		
		// Spawned at a fixed height of -0.875 with the spawn point's x and z, tilted -90 degrees
		// about X.
		GameObject getParticle = (GameObject)Instantiate(projectile, new Vector3(spawnPos.position.x, -0.875f, spawnPos.position.z), Quaternion.Euler(-90, 0, 0));
		
		getParticle.GetComponent<Rigidbody>().AddForce(-transform.right * 400);
	}

	public void beatBoss (){
		canControl = false;
	
		for (int i = 0; i < pressurePlates.Length; i++){
			pressurePlates[i].BroadcastMessage("stopSpikes", SendMessageOptions.DontRequireReceiver);
		}
	}
}
