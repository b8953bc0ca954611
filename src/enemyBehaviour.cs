/*
 * Drives a grid-walking maze enemy: it idles until its current step or turn finishes, then
 * raycasts in four directions, picks an open way at random and animates a one-unit move or a
 * 90/180 degree turn. Update is the central loop: the direction coroutines only set start/end
 * positions and angles, reset goTime and clear canMove, and Update interpolates those until goTime
 * reaches 1 and hands control back. Damage, freezing and fire feed into shared state (health,
 * frozen, onFire, kickingBack) that Update and the three death coroutines read. Deaths spawn
 * particles, drops and experience, record the enemy id in PlayerPrefs so it stays gone, and
 * optionally notify a returnTarget.
 */
using UnityEngine;
using System.Collections;

public class enemyBehaviour : MonoBehaviour {
	public int health = 1;
	public float speed = 3;
	public GameObject modelHinge;
	
	public Renderer[] models;
	public float bounceHeight;
	
	public float moveDelay;
	public float turnDelay;
	
	public GameObject deathParticle;
	public GameObject xpPopup;
	public AudioClip deathSound;
	public AudioClip seePlayerSound;
	public AudioClip onMoveSound;
	public AudioClip onTurnSound;
	public AudioClip onStopSound;
	
	public Material frozenMaterial;
	public GameObject frozenParticle;
	public AudioClip frozenSound;
	public GameObject fireParticle;
	public AudioClip burnSound;
	
	public bool questItem;
	public string questId;
	
	public GameObject mapIcon;
	public GameObject[] extraObjects;
	
	public GameObject coinDrop;
	public GameObject heartDrop;
	public Material enemyHit;
	public GameObject projectile;
	public Animator objAnimator;
	public float projHeight;
	public float projSpeed = 200;
	
	/// <summary>
	/// Endpoints of the current one-unit step; Update only interpolates their x and z, so their y
	/// components are never applied.
	/// </summary>
	Vector3 start;
	Vector3 end;
	
	Vector3 startAngle;
	Vector3 endAngle;
	
	/// <summary>
	/// Progress of the current step or turn, from 0 to 1; it grows by speed per second, so speed 3
	/// makes each step take a third of a second.
	/// </summary>
	float goTime;
	
	// 1 = left
	// 2 = down
	// 3 = right
	// 4 = up
	int dir = 4;

	/// <summary>
	/// True means the enemy is idle and may pick a new direction; a direction coroutine sets it
	/// false to start an animation and Update sets it true again when goTime reaches 1.
	/// </summary>
	bool canMove = false;
	bool isTurning = false;
	GameObject target;
	
	public bool tutorial;
	public bool forBoss;
	bool aggro;
	
	RaycastHit leftHit;
	RaycastHit rightHit;
	RaycastHit upHit;
	RaycastHit downHit;
	
	bool forceForward;
	/// <summary>
	/// Cleared as soon as a direction is chosen so that no second choice is made while the chosen
	/// coroutine is still in its moveDelay or turnDelay wait, during which canMove is still true.
	/// </summary>
	bool canChoose = true;
	
	public bool toad;
	
	AudioSource audioSrc;
	bool seesPlayer;
	
	bool frozen;
	/// <summary>
	/// Seconds a frozen enemy lasts before it shatters by itself.
	/// </summary>
	float frozenCounter = 5.0f;
	
	bool onFire;
	/// <summary>
	/// Starts at 0, so the first Update after setFire deals damage immediately, then once per
	/// second.
	/// </summary>
	float fireCounter;
	
	bool canControl;
	
	float kickTime;
	bool kickingBack;
	
	bool stopForProjectile;
	/// <summary>
	/// Cleared by noXpGotHit so that a kill without experience also drops no coins or hearts.
	/// </summary>
	bool canReward = true;
	
	/// <summary>
	/// Object told enemyDefeated when this enemy dies; set only through sendDeathMessage.
	/// </summary>
	GameObject returnTarget;
	int enemyNum;

	/// <summary>
	/// Regular enemies spawned within 8 units of the Player are destroyed at once; if no Player is
	/// found, dist stays 0, so they are destroyed as well.
	/// </summary>
	public virtual void Start(){
		audioSrc = GetComponent<AudioSource>();
		float dist= 0;
		if (!forBoss){
			if (!tutorial){
				target = GameObject.Find("Player");
				if (target){
				dist = Vector3.Distance(transform.position, target.transform.position);
				}
	
				if (dist < 8){
					Destroy(gameObject);
				}
			} else {
				dir = 2;
			}
		} else {
			canControl = true;
		}
		
		// Maps dir to a yaw; dir 4 uses 360 rather than 0 so that later additions and subtractions
		// of 90 stay continuous for Vector3.Lerp.
		if (dir == 1){
			startAngle = new Vector3(0,90,0);
		} 
		if (dir == 2){
			startAngle = new Vector3(0,180,0);
		}
		if (dir == 3){
			startAngle = new Vector3(0,270,0);
		}
		if (dir == 4){
			startAngle = new Vector3(0,360,0);
			
		}
		
		transform.eulerAngles = startAngle;
		// With start equal to end and canMove false, the first Updates animate in place until
		// goTime reaches 1, giving an idle of 1/speed seconds before the first choice.
		start = transform.position;
		end = transform.position;
		
		startAngle = transform.eulerAngles;
		endAngle = transform.eulerAngles;	
		
		if (!forBoss){
				if (!tutorial){
					if (!questItem){
						setupEnemyId();
				}
			}
		}
		
		if (toad){
			target = GameObject.Find("Player");	
		}
	}
	
	/// <summary>
	/// Takes an id from mazeManager and hides the enemy if doDeath or doFrozenDeath stored the
	/// value 2 for that id in an earlier run.
	/// </summary>
	public virtual void setupEnemyId(){
		GameObject mazeMang = GameObject.Find("mazeManager");
		if (mazeMang){
			enemyNum = mazeMang.GetComponent<mazeManager>().getEnemyId();
		
			if (PlayerPrefs.GetInt("enemyId"+enemyNum)==2){
				gameObject.SetActive(false);
			}
		}

	}
	
	public virtual void Update(){
		// Toads only act while the Player is within 50 units; this needs target, which Start sets
		// for toads.
		if (toad){
			float dist = Vector3.Distance(transform.position, target.transform.position);
			if (dist < 50){
				canControl = true;	
			} else {
				canControl = false;
			}
		}
		// All movement, freeze countdown and fire damage pause while doProjectile holds
		// stopForProjectile.
		if (!stopForProjectile){
		if (!frozen && canControl){
			if (!kickingBack){
				if (canMove){
					if (!aggro && canChoose){
						chooseRandomDirection();
					}
				} 
		
				if (!canMove){
					// Turns leave the position alone and interpolate only the angles; steps
					// interpolate both, although a step's startAngle equals its endAngle.
					goTime += Time.deltaTime * speed;
						if (!isTurning){
							float newX = Mathf.Lerp(start.x, end.x, goTime);
							Vector3 tempVec = transform.position;
							tempVec.x = newX;
							transform.position = tempVec;
							
							float newZ = Mathf.Lerp(start.z, end.z, goTime);
							Vector3 tempVec2 = transform.position;
							tempVec2.z = newZ;
							transform.position = tempVec2;
							
							if (bounceHeight > 0){
								// A half sine hop: peaks at goTime 0.5, so bounceHeight 5 gives a
								// height of 0.5 units, and it returns to 0 at goTime 1.
								float newY = Mathf.Sin(goTime * Mathf.PI) * bounceHeight/10;
								Vector3 tempVec3 = transform.position;
								tempVec3.y = newY;
								transform.position = tempVec3;
							}
							
						}
					transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, goTime);
			
					if (goTime >= 1){
						isTurning = false;
						canMove = true;
						canChoose = true;
						doOnStopSound();
					}
				}
			} else {
				// The kickback is a quick hop lasting 0.125 s, peaking at 0.2 units at 0.0625 s,
				// followed by a stun until a full second has passed.
				kickTime += Time.deltaTime;
				if (kickTime < 0.125f){
					float newY = Mathf.Sin(kickTime * 8 * Mathf.PI) * 2/10;
					Vector3 tempVec3 = transform.position;
					tempVec3.y = newY;
					transform.position = tempVec3;
				}
				
				if (kickTime >= 1){
					kickingBack = false;
					isTurning = false;
					canMove=true;
					canChoose = true;
					doOnStopSound();
				}
			}
		} else if (frozen){
			frozenCounter-= Time.deltaTime;
			if (frozenCounter <= 0){
				// Setting the counter high ensures doFrozenDeath is started only once instead of
				// every frame.
				frozenCounter = 100;
				StartCoroutine(doFrozenDeath());
			}
		}
		
		if (onFire){
			fireCounter -= Time.deltaTime;
			if (fireCounter <= 0){
				fireCounter = 1;
				gotHit(1);
			}
		}
		}
	}
	
	/// <summary>
	/// Choice order: nothing open retries next frame; after a turn, forceForward takes the way
	/// ahead if open; otherwise forward and open sides are weighed equally, sides alone are chosen
	/// between, and only when the back alone is open does the enemy turn around.
	/// </summary>
	public virtual void chooseRandomDirection(){
		canChoose = false;
		allDirections dirs = getAllDirections();
		
		int rand = 0;
		int fwrand = 0;
		
		if (!dirs.left && !dirs.right && !dirs.up && !dirs.down){
			canChoose = true;
		} else if (forceForward && (dirs.up)){
			StartCoroutine(moveForward());
		} 
		
		else if (!dirs.left && !dirs.right && dirs.up){
			StartCoroutine(moveForward());
		}
		
		else if (dirs.up){
			// Forward plus both sides: each of the three options gets one third.
			if (dirs.left && dirs.right){
				rand = Random.Range(0,3);
				if (rand == 0){
					StartCoroutine(turnLeft());
				} 
				if (rand == 1){
					StartCoroutine(turnRight());
				}
				if (rand == 2){
					StartCoroutine(moveForward());	
				}
			} else {
				// Only one side is open besides forward here, so just one of these two blocks
				// runs, each a 50/50 between forward and that turn.
				if (dirs.left){
					fwrand = Random.Range(0,2);
					if (fwrand == 0){
						StartCoroutine(moveForward());
					} else {
						StartCoroutine(turnLeft());	
					}
				} 
				if (dirs.right){
					fwrand = Random.Range(0,2);
					
					if (fwrand == 0){
						StartCoroutine(moveForward());
					} else {
						StartCoroutine(turnRight());
					}
				}
			}
		} 
		
		else if (!dirs.up && dirs.left || !dirs.up && dirs.right){
			
			if (dirs.left && dirs.right){
				rand = Random.Range(0,2);
				if (rand == 0){
					StartCoroutine(turnLeft());
				} else {
		
					StartCoroutine(turnRight());
				}
			} else {
				if (dirs.left){
					StartCoroutine(turnLeft());
				} 
				if (dirs.right){
					StartCoroutine(turnRight());	
				}
			}
		} 
		
		else if (!dirs.left && !dirs.right && !dirs.up && dirs.down){
			StartCoroutine(moveBackward());
		}
	}
	
	/// <summary>
	/// A direction is open when its unlimited raycast hits something further than 1.5 units away or
	/// hits the Player; a Trap or checkConnection within 1.5 units or any Torch closes it again. A
	/// ray that hits nothing leaves the direction closed.
	/// </summary>
	public virtual allDirections getAllDirections(){
		allDirections all = new allDirections();
		
		// LEFT
		if (Physics.Raycast(transform.position, -transform.right, out leftHit)){
			if (leftHit.distance > 1.5f){
				all.left = true;	
			}
			
			if (leftHit.transform.tag == "Player"){
				all.left = true;
			} 
			
			if (leftHit.transform.tag == "Trap" && leftHit.distance < 1.5f){
				all.left = false;	
			}
			
			if (leftHit.transform.name == "checkConnection" && leftHit.distance < 1.5f){
				all.left = false;	
			}
			
			if (leftHit.transform.tag == "Torch"){
				all.left = false;	
			}
		}
		
		// RIGHT
		if (Physics.Raycast(transform.position, transform.right, out rightHit)){
			if (rightHit.distance > 1.5f){
				all.right = true;	
			}
			
			if (rightHit.transform.tag == "Player"){
				all.right = true;
			} 
			
			if (rightHit.transform.tag == "Trap"  && rightHit.distance < 1.5f){
				all.right = false;	
			}
			if (rightHit.transform.name == "checkConnection" && rightHit.distance < 1.5f){
				all.right = false;	
			}
			
			if (rightHit.transform.tag == "Torch"){
				all.right = false;	
			}
		}
		
		// UP
		if (Physics.Raycast(transform.position, transform.forward, out upHit)){
			if (upHit.distance > 1.5f){
				all.up = true;	
			}
			
			// The sound and projectile fire only on the frame the Player first appears ahead;
			// seesPlayer is reset when the forward ray hits something else.
			if (upHit.transform.tag == "Player"){
				if (!seesPlayer){
					seesPlayer = true;
					doSeePlayerSound();
					// SHOOT LOGIC
					if (projectile){
						StartCoroutine(doProjectile());
					}
				}
				all.up = true;
				
			} else {
				seesPlayer = false;	
			}
			
			
			
			if (upHit.transform.tag == "Trap" && upHit.distance < 1.5f){
				
				all.up = false;	
			}
			
			if (upHit.transform.name == "checkConnection" && upHit.distance < 1.5f){
				all.up = false;	
			}
			
			if (upHit.transform.tag == "Torch"){
				all.up = false;	
			}
		}
		
		// DOWN
		if (Physics.Raycast(transform.position, -transform.forward, out downHit)){
			if (downHit.distance > 1.5f){
				all.down = true;	
			}
			
			if (downHit.transform.tag == "Player"){
				all.down = true;
			} 
			
			if (downHit.transform.tag == "Trap"  && downHit.distance < 1.5f){
				all.down = false;	
			}
			
			if (downHit.transform.name == "checkConnection" && downHit.distance < 1.5f){
				all.down = false;	
			}
			
			if (downHit.transform.tag == "Torch"){
				all.down = false;	
			}
		}
		
		return all;
	}
	
	public virtual IEnumerator turnLeft(){
		if (turnDelay > 0){
			yield return new WaitForSeconds(turnDelay);
		}
		
		doOnTurnSound();
		
		// Makes the next choice move into the new facing if that way is open, instead of turning
		// again.
		forceForward = true;
		goTime = 0;
		
		setStartAngle();
		
		// Example: facing dir 1 (yaw 90) gives endAngle 0 and dir 0, wrapped to 4, whose yaw 360
		// is the same heading.
		endAngle -= new Vector3(0,90,0);
		
		dir -= 1;
			
		if (dir >4){
			dir-=4;
		}
		
		if (dir < 1){
			dir += 4;	
		}
		
		isTurning = true;
		canMove = false;
	}
	
	public virtual IEnumerator turnRight(){
		if (turnDelay > 0){
			yield return new WaitForSeconds(turnDelay);
		}
		
		doOnTurnSound();
		
		forceForward = true;
		goTime = 0;
		
		setStartAngle();
		// Example: from dir 4 (yaw 360) the end yaw is 450, the same as 90, and dir 5 wraps to 1.
		endAngle += new Vector3(0,90,0);
		
		dir += 1;
			
		if (dir >4){
			dir-=4;
		}
		
		if (dir < 1){
			dir += 4;	
		}
		
		isTurning = true;
		canMove = false;
	}
	
	public virtual IEnumerator moveForward(){
		if (moveDelay > 0){
			yield return new WaitForSeconds(moveDelay);
		}
		doOnMoveSound();
		
		forceForward = false;
		goTime = 0;
		
		start = transform.position;
		end = transform.position;
		
		// Keeps the facing fixed during the step, since Update also interpolates angles.
		startAngle = endAngle;
		
		// dir 1 steps along +x, 2 along -z, 3 along -x and 4 along +z, matching the yaws set in
		// setStartAngle.
		if (dir == 1){
			end += new Vector3(1, transform.position.y, 0);	
		} 
				
		if (dir == 2){
			end += new Vector3(0, transform.position.y, -1);	
		} 
		
		if (dir == 3){
			end += new Vector3(-1, transform.position.y, 0);	
		} 
		
		if (dir == 4){
			end += new Vector3(0, transform.position.y, 1);	
		} 
		
		isTurning = false;
		canMove = false;
	}
	
	/// <summary>
	/// Like moveForward without its delay, but end is not reset to the current position, so the
	/// offset is added to the previous end.
	/// </summary>
	public virtual void kickForward(){
		doOnMoveSound();
		
		forceForward = false;
		goTime = 0;
		
		start = transform.position;
		
		startAngle = endAngle;
		
		if (dir == 1){
			end += new Vector3(1, transform.position.y, 0);	
		} 
		
		if (dir == 2){
			end += new Vector3(0, transform.position.y, -1);	
		} 
		
		if (dir == 3){
			end += new Vector3(-1, transform.position.y, 0);	
		} 
		
		if (dir == 4){
			end += new Vector3(0, transform.position.y, 1);	
		} 
		
		isTurning = false;
		canMove = false;
	}
	
	/// <summary>
	/// Turns around in place with a 180 degree rotation; the following step is then forced forward
	/// if possible.
	/// </summary>
	public virtual IEnumerator moveBackward(){
		if (moveDelay > 0){
			yield return new WaitForSeconds(moveDelay);
		}
		
		doOnMoveSound();
		
		forceForward = true;
		goTime = 0;
		
		setStartAngle();
		endAngle += new Vector3(0,180,0);
		dir += 2;
		
		if (dir >4){
			dir-=4;
		}
		
		if (dir < 1){
			dir += 4;	
		}
		
		isTurning = true;
		canMove = false;
	}
	
	/// <summary>
	/// Snaps both angles to the exact yaw of the current dir, so turns start from a clean value.
	/// </summary>
	public virtual void setStartAngle(){
		if (dir == 1){
			startAngle = new Vector3(0,90,0);
		} 
		if (dir == 2){
			startAngle = new Vector3(0,180,0);
		}
		if (dir == 3){
			startAngle = new Vector3(0,270,0);
		}
		if (dir == 4){
			startAngle = new Vector3(0,360,0);
			
		}
		
		endAngle = startAngle;
	}
	
	public virtual void gotHit(int amount){
		if (!questItem && !frozen && !toad){
		// This block skips quest items, frozen enemies and toads, which the second block handles.
		health -= amount;
		if (health <= 0){
			addExperience();
			StartCoroutine(doDeath());
		} else{
			doKickback();
			GetComponent<AudioSource>().PlayOneShot(deathSound);
			StartCoroutine(hitAnimation());
		}
		}
		
		// Toads take damage without kickback, even while frozen, and every hit also spills 25
		// coins.
		if (toad){
		health -= amount;
		if (health <= 0){
			addExperience();
			StartCoroutine(doDeath());

		} else{
			GetComponent<AudioSource>().PlayOneShot(deathSound);
			StartCoroutine(hitAnimation());
		}
		StartCoroutine(spawnSpecialCoins());
		}
	}
	
	/// <summary>
	/// Swaps every model to the hit material for 0.15 s, then puts back the materials saved in the
	/// same order.
	/// </summary>
	public virtual IEnumerator hitAnimation(){
		
		UnityScript.Lang.Array origMats = new UnityScript.Lang.Array();
		
		for (int i = 0; i < models.Length; i++){
			origMats.Add(models[i].GetComponent<Renderer>().material);
			models[i].GetComponent<Renderer>().material = enemyHit;
		}
		
		yield return new WaitForSeconds(0.15f);
		
		for (int i = 0; i < models.Length; i++){
			models[i].GetComponent<Renderer>().material = (origMats[i] as Material);
		}
	}
	
	public virtual void doKickback(){
		// Update then skips movement for one second and plays the hop.
		kickingBack = true;
		kickTime = 0;
	}
	
	/// <summary>
	/// Boss spawns give nothing; others raise the stored kill count and send 15 experience to
	/// uiManager.
	/// </summary>
	public virtual void addExperience(){
				if (!forBoss){
		int enemyTotal = PlayerPrefs.GetInt("enemiesKilled");
		enemyTotal+=1;
		PlayerPrefs.SetInt("enemiesKilled", enemyTotal);
	
		GameObject ui = GameObject.Find("uiManager");
		ui.SendMessage("addExperience", 15, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		// A kicked-back enemy cannot hurt the Player; touching a frozen enemy shatters it instead
		// of hurting the Player.
		if (!kickingBack && other.tag == "Player" && !questItem){
			if (!frozen){
				other.BroadcastMessage("gotHit");
			} else{
				StartCoroutine(doFrozenDeath());
			}
		}
	}
	
	/// <summary>
	/// Damage that grants no experience or drops. Quest items die at once through doQuestDeath,
	/// unless they are toads, which take one point through gotHit.
	/// </summary>
	public virtual void noXpGotHit(int amount){
		if (!kickingBack){
		if (!questItem){
		if (!frozen){
			health -= amount;
			if (health <= 0){
				canReward = false;
				StartCoroutine(doDeath());
			}
		}
		} else {
			if (!toad){
			StartCoroutine(doQuestDeath());
			} else {
				gotHit(1);	
			}
		}
		}
	}
	
	public virtual void gotFrozen(){
		if (!questItem){
		// The first call freezes and stops the animator; clearing the tag keeps other tag checks
		// from treating it as a regular enemy. A second call shatters it.
		if (!frozen){
			frozen = true;
			if (objAnimator){
				objAnimator.speed = 0;	
			}
			for (int i = 0; i < models.Length; i++){
				models[i].gameObject.GetComponent<Renderer>().material = frozenMaterial;	
			}

			transform.tag = "Untagged";
		} else {
			StartCoroutine(doFrozenDeath());
		}
		}
	}
	
	/// <summary>
	/// Reports the quest id and removes the enemy, without drops, experience or a stored enemy id.
	/// </summary>
	public virtual IEnumerator doQuestDeath(){
						if (mapIcon){
			Destroy(mapIcon);
		}
		canControl = false;
		destroyExtraObjects();
		doQuest(questId);
		Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
		if (deathSound){
			audioSrc.PlayOneShot(deathSound);
		}
		for (int i = 0; i < models.Length; i++){
			models[i].enabled = false;	
		}
		
		BroadcastMessage("turnOffShadow", SendMessageOptions.DontRequireReceiver);
		GetComponent<Collider>().enabled = false;
		// Waiting for the death sound to finish before destroying keeps the one-shot playing on
		// this object's AudioSource.
		yield return new WaitForSeconds(deathSound.length+0.05f);
		

		Destroy(gameObject);
	}
	
	public virtual IEnumerator doDeath(){
		if (mapIcon){
			Destroy(mapIcon);
		}
		canControl = false;
		destroyExtraObjects();
		Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
		if (deathSound){
			audioSrc.PlayOneShot(deathSound);
		}
		
		if (burnSound){
			if (onFire){
				audioSrc.PlayOneShot(burnSound);
			}
		}
		for (int i = 0; i < models.Length; i++){
			models[i].enabled = false;	
		}
		
		spawnRewards();
		BroadcastMessage("turnOffShadow", SendMessageOptions.DontRequireReceiver);
		GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(deathSound.length+0.05f);
		
		// The stored 2 makes setupEnemyId deactivate this enemy on later loads.
		PlayerPrefs.SetInt("enemyId"+enemyNum, 2);
		if (returnTarget){
			returnTarget.SendMessage("enemyDefeated", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
		
	}
	
	public virtual IEnumerator doFrozenDeath(){
		if (mapIcon){
			Destroy(mapIcon);
		}
		canControl = false;
		destroyExtraObjects();
		// Experience is added here because this death is reached without gotHit, which adds it for
		// the regular death.
		addExperience();
		Instantiate(frozenParticle, transform.position, Quaternion.Euler(270,0,0));
		if (frozenSound){
			audioSrc.PlayOneShot(frozenSound);
		}
		for (int i = 0; i < models.Length; i++){
			models[i].enabled = false;	
		}
		
		spawnRewards();
		BroadcastMessage("turnOffShadow", SendMessageOptions.DontRequireReceiver);
		GetComponent<Collider>().enabled = false;
		int enemyTotal = PlayerPrefs.GetInt("enemiesKilled");
		// Reads the kill count after addExperience has raised it; bosses do not raise it.
		if (enemyTotal >= 10){
			GameObject getAch = GameObject.Find("AndroidLeaderboard");
			getAch.SendMessage("submitAchievement", "10enemies");
		}
		yield return new WaitForSeconds(deathSound.length+0.05f);
		PlayerPrefs.SetInt("enemyId"+enemyNum, 2);
		if (returnTarget){
			returnTarget.SendMessage("enemyDefeated", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	public virtual void spawnRewards(){
		if (canReward){
		if (coinDrop){
			// Half of all deaths drop coins: Random.Range(3, 6) gives 3 to 5 of them, each pushed
			// upward with a random sideways force.
			int rand = Random.Range(0, 2);
			if (rand == 0){
				int coinRand = Random.Range(3, 6);
				for (int i = 0; i < coinRand; i++){	
					GameObject coin = (GameObject)Instantiate(coinDrop,transform.position,coinDrop.transform.rotation);
					coin.GetComponent<Rigidbody>().AddForce(Random.Range(-50,50),Random.Range(100,200),Random.Range(-50,50));
				}
			} 
		}
		
		if (heartDrop){
			int heartRand = Random.Range(0, 100);
			// Values 0 to 20 out of 0 to 99 give a 21 percent heart chance.
			if (heartRand <= 20){
					GameObject heart = (GameObject)Instantiate(heartDrop,transform.position,coinDrop.transform.rotation);
					heart.GetComponent<Rigidbody>().AddForce(Random.Range(-50,50),Random.Range(100,200),Random.Range(-50,50));
			}
		}
		}
	}
	
	public virtual IEnumerator spawnSpecialCoins(){
		Instantiate(deathParticle, transform.position, Quaternion.Euler(270,0,0));
		// 25 coins spread over about 0.6 s, 0.025 s apart.
		for (int i = 0; i < 25; i++){			
			GameObject getCoin = (GameObject)Instantiate(coinDrop, transform.position, coinDrop.transform.rotation);
			getCoin.GetComponent<Rigidbody>().AddForce(Random.Range(-50,50),Random.Range(100,200),Random.Range(-50,50));
			yield return new WaitForSeconds(0.025f);					
		}
	}
	
	public virtual void destroyExtraObjects(){
		for (int i = 0; i < extraObjects.Length; i++){
			Destroy(extraObjects[i]);
		}
	}

	public virtual void doQuest(string id){
		GameObject questMang = GameObject.Find("questManager");
		if (questMang){
			questMang.BroadcastMessage("checkQuestTask", id);
		}
	}
	
	public virtual void setFire(){
		if (!questItem){
		onFire = true;
		// The particle is parented so it follows the enemy; each call adds another particle.
		GameObject fire = (GameObject)Instantiate(fireParticle, transform.position, Quaternion.Euler(270,0,0));
		fire.transform.parent = transform;
		}
		
	}
	
	public virtual void doOnMoveSound(){
		if (onMoveSound){
			audioSrc.PlayOneShot(onMoveSound);	
		}
	}
	
	public virtual void doOnTurnSound(){
		if (onTurnSound){
			audioSrc.PlayOneShot(onTurnSound);	
		}
	}
	
	public virtual void doSeePlayerSound(){
		if (seePlayerSound){
			audioSrc.PlayOneShot(seePlayerSound);	
		}
	}
	
	public virtual void doOnStopSound(){
		if (onStopSound){
			audioSrc.PlayOneShot(onStopSound);	
		}
	}
	
	public virtual void showRadar(){
		if (mapIcon){
			mapIcon.SetActive(true);
		}
	}
	
	public virtual void hideRadar(){
		if (mapIcon){
			mapIcon.SetActive(false);
		}
	}
	
	public virtual void startControl(){
		canControl = true;	
	}
	
	public virtual IEnumerator doProjectile(){
		// Pauses all of Update for a one second wind-up, fires only if the enemy is still
		// controllable, then holds 0.5 s more.
		stopForProjectile = true;
		yield return new WaitForSeconds(1f);
		
		if (canControl){
			// Spawns one unit ahead so the projectile starts clear of the enemy's own collider.
			GameObject getProj = (GameObject)Instantiate(projectile, transform.position+transform.forward, projectile.transform.rotation);
			getProj.GetComponent<Rigidbody>().AddForce(transform.forward * projSpeed);
			
			if (projHeight > 0){
				getProj.GetComponent<Rigidbody>().AddForce(transform.up * projHeight);	
			}
			yield return new WaitForSeconds(0.5f);
		}
		stopForProjectile = false;
	}
	
	public virtual void sendDeathMessage(GameObject other){
		// Marking the enemy as a boss spawn skips the experience and kill count, and lets it be
		// controlled from Start. doDeath and doFrozenDeath then report enemyDefeated to other.
		forBoss = true;
		returnTarget = other;
		
	}
}
