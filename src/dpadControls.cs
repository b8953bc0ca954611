/*
 * Moves a first-person player one grid cell or one quarter turn at a time, driven by touch zones,
 * mouse or space, and messages from other objects. Each frame, Update casts rays forward, back,
 * left and right to measure walls, reads touches, and advances a shared goTime from 0 to 1. goTime
 * interpolates position from start to end and rotation from startAngle to endAngle. moveForward,
 * moveLeft and moveRight set up a step only while canMove is true, and canMove returns when goTime
 * reaches 1. Health is read from PlayerPrefs in Start and written back on each change; death,
 * revive, freezing and teleporting run as coroutines that toggle canControl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable] 
public class dpadControls : MonoBehaviour {
	
	/// <summary>
	/// Cells or quarter turns per second at normal pace: with slowSpeed and hammerSpeed at 1, a
	/// value of 4 finishes a step in 0.25 s.
	/// </summary>
	public float speed = 4.0f;
	public AudioClip footStep;

	public GameObject weaponsPos;
	public AudioSource playerSound;
	public AudioClip startSound;
	public AudioClip hurtSound;
	public AudioClip deathSound;
	public AudioClip reverseDeathSound;
	public AudioClip exitSound;
	public AudioClip jumpSound;

	public GameObject mapIcon;
	public GameObject cam;
	public GameObject cornerCheck;
	
	public bool canStart;
	
	/// <summary>
	/// Facing code from 1 to 4, mapped to yaw 90, 180, 270 and 360. moveForward steps +x for 1, -z
	/// for 2, -x for 3 and +z for 4.
	/// </summary>
	public int dir = 4;
	
	public GameObject frozenSprite;
	public GameObject crackSprite;
	public Text frozenText;
	public AudioClip freezeTap;
	public AudioClip freezeBreak;
	
	private int health = 3;
	/// <summary>
	/// Maximum health from the endure upgrades; addHealth and revivePlayer cap or refill to it.
	/// </summary>
	private int origHealth;
	
	private Vector3 start;
	private Vector3 end;
	/// <summary>
	/// Target of the step that moveBackward interrupted, kept so the next moveForward can walk back
	/// along it; Vector3.zero means nothing is stored.
	/// </summary>
	Vector3 oldEnd = Vector3.zero;
	private Vector3 startAngle;
	private Vector3 endAngle;
	
	private Vector2 startTouchPos;
	private Vector2 endTouchPos;
	
	private RaycastHit hit;
	private RaycastHit hitBack;
	
	private RaycastHit hitLeft;
	private RaycastHit hitRight;
	
	private float backDist;
	private float frontDist;
	
	private float leftDist;
	private float rightDist;
	
	/// <summary>
	/// True when no step or turn is in progress; a new move can start only while it is set.
	/// </summary>
	private bool canMove = true;
	private bool isTurning;
	
	private bool calledLeft;
	private bool calledRight;
	
	private bool canControl;
	private bool firstTap;
	private bool invincible;
	
	/// <summary>
	/// Progress from 0 to 1 of the current step or turn, used directly as the Lerp factor.
	/// </summary>
	private float goTime;
	float oldGoTime;
	float origWeaponPos;
	
	private weaponsManager weaponsScript;
	
	
	
	//swipe
	bool canLeft;
	bool canRight;
	
	bool movingForward;
	
	bool bombStop;
	
	bool canHurt;
	
	bool isTouching;
	/// <summary>
	/// Seconds the current left-half touch has been held; a release under 0.15 s counts as a tap.
	/// </summary>
	float touchCount;
	
	/// <summary>
	/// slowPlayer resets this to 0, and it climbs at twice real time, so slowSpeed rises from 0.5
	/// back to 1 over half a second.
	/// </summary>
	float slowGoTime = 1.0f;
	float slowSpeed;
	
	bool canJump;
	float jumpTime = 0;
	float lastJumpPos;
	
	/// <summary>
	/// Multiplier on step rate set by the sprint upgrades while invincible; 1 is normal pace.
	/// </summary>
	float hammerSpeed = 1.0f;
	
	bool frozen;
	
	bool canBob = true;
	
	/// <summary>
	/// Presses counted while frozen; the fifth press breaks the ice.
	/// </summary>
	int freezeCount;
	
	bool canTap = true;
	
	/// <summary>
	/// Set by stopPlayer to pause the step animation mid-move without losing goTime.
	/// </summary>
	bool holding;

	void Start ()
	{
		Input.multiTouchEnabled = true;
	
		if(canStart == true)
		{
			canControl = true;
		}
	
		//set up directions
		if(dir == 1)
		{
			startAngle = new Vector3(0,90,0);
		}
		
		if(dir == 2)
		{
			startAngle = new Vector3(0,180,0);
		}
		
		if(dir == 3)
		{
			startAngle = new Vector3(0,270,0);
		}
		
		if(dir == 4)
		{
			startAngle = new Vector3(0,360,0);
		}
	
		// Applies the facing chosen by dir, then reads the angles back from the transform so
		// startAngle and endAngle hold the form the engine reports.
		transform.eulerAngles = startAngle;
		start = transform.position;
		end = transform.position;
		startAngle = transform.eulerAngles;
		endAngle = transform.eulerAngles;
		
		weaponsScript = GetComponent<weaponsManager>();
		
		origWeaponPos = weaponsPos.transform.localPosition.y;
		
		
		//setup health
		int currentHealth = PlayerPrefs.GetInt ("currentHealth");
		
		// endure2 takes precedence: both upgrades give 5, endure1 alone gives 4, neither gives 3.
		// A stored health of 0 or below, which GetInt also returns for a missing key, refills to
		// the maximum; otherwise it is clamped, so a saved 5 with only endure1 becomes 4.
		int endure1 = PlayerPrefs.GetInt ("endure1");
		int endure2 = PlayerPrefs.GetInt ("endure2");
		
		int maxHealth = 0;
		
		if(endure1 <= 0 && endure2 <= 0)
		{
			maxHealth = 3;
		 	
		} else
		{
			if(endure1 > 0)
			{
				maxHealth = 4;
			}
			
			if(endure2 > 0)
			{
				maxHealth = 5;
			}
		}
		
		origHealth = maxHealth;
		
		if(currentHealth <= 0)
		{
			currentHealth = maxHealth;
			health = maxHealth;
		} else
		{
			health = currentHealth;
			health = Mathf.Clamp(health,0,maxHealth);
		}
		
		
		PlayerPrefs.SetInt ("currentHealth",health);
		
		GameObject getUI = GameObject.Find("uiManager");
		
		if(getUI)
		{
			getUI.SendMessage("healthTotal",maxHealth);
			getUI.SendMessage("updateHealth",health);
		}
		
		// canHurt starts false, so hits in the first half second are ignored.
		StartCoroutine(resetHurt());
		
		
		// Per-run counters start at zero each time this player starts.
		PlayerPrefs.SetInt ("crystalsFound", 0);
		
		
		PlayerPrefs.SetInt ("familySaved", 0);
		
		PlayerPrefs.SetInt ("enemiesKilled", 0);
		
		PlayerPrefs.SetFloat ("dungeonTime", 0);
		
		
		//settings
		int headbobInt = PlayerPrefs.GetInt ("headbobOption");
		
		// A headbobOption of 0 turns head bob on; any other value turns it off.
		if(headbobInt == 0)
		{
			canBob = true;
		} else
		{
			canBob = false;
		}
	}
	
	void Update()
	{
		// Once time runs below half speed, taps stay blocked; in this class only enableTap sets
		// canTap back to true.
		if(Time.timeScale < 0.5f)
		{
			canTap = false;
		}
		
		if(isTouching)
		{
			touchCount += Time.deltaTime;
		}		
	
		// Full control runs only after the first tap and while not frozen; otherwise the else
		// branch waits for the start press or counts ice-breaking presses.
		if(canControl == true && firstTap == true && !frozen)
		{	
		//distance checks
			//front
			if(Physics.Raycast(transform.position,transform.forward,out hit))
			{
				// Only blocking tags count as walls; anything else in front counts as 2 units
				// away, which is open. If the ray hits nothing, frontDist keeps its previous
				// value. An exitManager within 2 units receives unlockMap on every frame it stays
				// in front.
				if(hit.collider.tag == "Terrain" || hit.collider.tag == "Door" || hit.collider.tag == "InvisibleWall" || (hit.collider.tag == "Event" && hit.collider.isTrigger == false))
				{
					if(hit.collider.transform.name == "exitManager")
					{
						if(hit.distance < 2)
						{
							hit.transform.SendMessage("unlockMap");
						}
					}
			
					frontDist = hit.distance;
				}
				else
				{
					frontDist = 2;
				}
			}
			
			
			// The back distance gates moveBackward, which needs more than 1 unit.
			if(Physics.Raycast(transform.position,transform.forward * -1,out hitBack))
			{
				if(hitBack.collider.tag == "Terrain" || hitBack.collider.tag == "Door" || hitBack.collider.tag == "InvisibleWall" || (hitBack.collider.tag == "Event" && hitBack.collider.isTrigger == false))
				{
					backDist = hitBack.distance;
				}
				else
				{
					backDist = 2;
				}
			}
			
			//left
			if(Physics.Raycast(transform.position,-transform.right,out hitLeft))
			{
				// A side counts as open when the wall is over 1.5 units away or is a door or
				// invisible wall; no hit at all counts as closed.
				leftDist = hitLeft.distance;
				
				if(hitLeft.distance > 1.5f || hitLeft.transform.tag == "Door" || hitLeft.collider.tag == "InvisibleWall")
				{
					canLeft = true;
				}
				else
				{
					canLeft = false;
				}
			} else
			{
				canLeft = false;
			}
			
			//right
			if(Physics.Raycast(transform.position,transform.right,out hitRight))
			{
				rightDist = hitRight.distance;
				
				if(hitRight.distance > 1.5f || hitRight.transform.tag == "Door" || hitRight.collider.tag == "InvisibleWall")
				{
					canRight = true;
				}
				else
				{
					canRight = false;
				}
			} else
			{
				canRight = false;
			}
			
			if(Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					// The right quarter is checked with integer math: on a 1080 px wide screen,
					// 1080/4*3 gives 810. Its bottom fifth stops reading any remaining touches
					// this frame, and the rest of that strip triggers a jump.
					if(touch.position.x > Screen.width/4 * 3 && touch.position.y < Screen.height / 5)
					{
						break;
					}
					
					else if(touch.position.x > Screen.width/4 * 3 && touch.position.y >= Screen.height / 5)
					{
						callJump();
						continue;
					}
					
					// Touches on the left half, above the bottom 1/3.5 of the screen, are timed
					// from Began to Ended to tell a short tap from a hold.
					if(touch.position.x <= Screen.width / 2 && touch.position.y >  Screen.height / 3.5f)
					{
						if(touch.phase == TouchPhase.Began)
						{
							isTouching = true;
						}
						
						if(touch.phase == TouchPhase.Ended)
						{
							isTouching = false;
							
							if(touchCount < 0.15f)
							{
								doTap();
							}
							
							touchCount = 0;
						}
					}
				}
			}
			
			// A turn requested by callLeft goes ahead when the left is open, the front is blocked,
			// or cornerCheck reports a corner. A blocked front cancels the corner case, so the
			// player only rotates.
			if(calledLeft == true && canMove == true)
			{
				bool cornerTurn = cornerCheck.GetComponent<cornerCheck>().checkLeft();
			
				if(leftDist > 1.5f || frontDist < 1.5f || cornerTurn)
				{
					if(frontDist < 1.5f)
					{
						cornerTurn = false;
					}
				
					// Turns start only on whole grid coordinates, not partway through a step. The
					// corner case calls moveForward before moveLeft.
					if(transform.position.x % 1 == 0 && transform.position.z % 1 == 0)
					{
						if(cornerTurn)
						{
							moveForward();
							moveLeft();
						} else
						{
							moveLeft();
						}
					}
				}
			}
			
			if(calledRight == true && canMove == true)
			{
				bool cornerTurn = cornerCheck.GetComponent<cornerCheck>().checkRight();
			
				if(rightDist > 1.5f || frontDist < 1.5f || cornerTurn)
				{
					if(frontDist < 1.5f)
					{
						cornerTurn = false;
					}
				
					if(transform.position.x % 1 == 0 && transform.position.z % 1 == 0)
					{
						if(cornerTurn)
						{
							moveForward();
							moveRight();
						} else
						{
							moveRight();
						}
					}
				}
			}	

			
			slowGoTime += Time.deltaTime * 2;
			slowSpeed = Mathf.Lerp(0.5f,1,slowGoTime);
			
			// The step or turn animation advances only while a move is active and stopPlayer has
			// not set holding.
			if(canMove == false && bombStop == false && holding == false)
			{
				// The rate is the product of speed, slowSpeed and hammerSpeed; at 4 × 1 × 1,
				// goTime reaches 1 after 0.25 s.
				goTime += Time.deltaTime * speed * slowSpeed * hammerSpeed;
				
				if(canJump == false)
				{
					if(canBob)
					{
						// Sets y directly rather than adding to it. The bob peaks at 1/12 of a
						// unit mid-step and returns to 0 as goTime reaches 1.
						float addBob = Mathf.Sin(goTime * Mathf.PI) / 12;
						
						Vector3 pos = transform.position;
						
						pos.y = addBob;
						
						transform.position = pos;
					}
					
					// The weapon bobs in the opposite direction at half the height, around its
					// resting local height.
					float weaponAdd = (origWeaponPos + Mathf.Sin(-goTime * Mathf.PI) / 24);
			
					Vector3 wPos = weaponsPos.transform.localPosition;
			
					wPos.y = weaponAdd;
			
					weaponsPos.transform.localPosition = wPos;
				} else
				{
					float weaponAdd = (origWeaponPos + Mathf.Sin(-jumpTime * Mathf.PI) / 24);
			
					Vector3 wPos = weaponsPos.transform.localPosition;
			
					wPos.y = weaponAdd;
			
					weaponsPos.transform.localPosition = wPos;
				}
				
				
				if(movingForward == true)
				{
					// Mathf.Lerp clamps goTime at 1, so overshooting lands exactly on end. Only x
					// and z are interpolated, so the y that moveForward adds to end is never
					// applied.
					float getX = Mathf.Lerp(start.x, end.x, goTime);
					
					Vector3 pos = transform.position;
					
					pos.x = getX;
					
					transform.position = pos;
				
					float getZ = Mathf.Lerp(start.z, end.z, goTime);
					
					pos = transform.position;
					
					pos.z = getZ;
					
					transform.position = pos;
				}
				
				if(isTurning == true)
				{
					// Yaw can pass 360, so a right turn from 360 sweeps to 450, which faces the
					// same way as 90.
					transform.eulerAngles = Vector3.Lerp(startAngle,endAngle,goTime);
				}

				
				// Ending the move here restores canMove, and checkDown wakes the map tile under
				// the new cell.
				if(goTime >= 1)
				{
					movingForward = false;
				
					isTurning = false;
					canMove = true;
		
				
					checkDown();
				}
			}
			
			
			
			
			//jumping
			if(canJump)
			{
				// jumpTime rises at half of speed, so with speed 4 a jump lasts 0.5 s and peaks
				// half a unit above the takeoff height.
				jumpTime += Time.deltaTime * speed / 2;
				
				float getY = lastJumpPos + Mathf.Sin(jumpTime * Mathf.PI) / 2;
				
				Vector3 pos = transform.position;
				
				pos.y = getY;
				
				transform.position = pos;
				
				if(jumpTime >= 1)
				{
					jumpTime = 0;
					canJump = false;
				}
			}
		}
		
		else
		{
		//start with mouse
			if(canControl == true && !frozen)
			{
				// Before the first tap, a click or a release of the space key starts the run.
				if(Input.GetMouseButtonDown(0) || Input.GetKeyUp("space"))
				{
					startPlayer();
				}
			}
			
			
			if(frozen)
			{
				// Each press adds a crack, shakes the camera and plays a tap sound.
				if(Input.GetMouseButtonDown(0) || Input.GetKeyUp("space"))
				{
					freezeCount ++;
					
					crackSprite.SendMessage("addCrack",SendMessageOptions.DontRequireReceiver);
					
					BroadcastMessage("doCameraShake",0.15f,SendMessageOptions.DontRequireReceiver);
					
					GetComponent<AudioSource>().PlayOneShot(freezeTap);
					
					if(freezeCount >= 5)
					{
						stopFrozen();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Casts a ray straight down; when it hits a tile tagged Ground, every object under that tile's
	/// parent receives activateMap.
	/// </summary>
	void checkDown()
	{
	//check under
		RaycastHit groundDown;
			
		if(Physics.Raycast(transform.position,-transform.up,out groundDown))
		{
			if(groundDown.transform.tag == "Ground")
			{
				groundDown.transform.transform.parent.BroadcastMessage("activateMap",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void slowPlayer()
	{
		slowGoTime = 0;
	}
	
	/// <summary>
	/// The first tap enables full control, starts the game song and the maze managers' control
	/// loop, shows the map icon and checks the crystal total.
	/// </summary>
	void startPlayer()
	{
		firstTap = true;
	
		GetComponent<AudioSource>().PlayOneShot(startSound);
		
		GameObject getManager = GameObject.Find("musicManager");
		
		if(getManager)
		{
			getManager.SendMessage("startNewGameSong");
		}
		
	//show the mini map icon
		mapIcon.SetActive(true);
	
		checkDown();
		
	//start the battle loop
		GameObject getMaze = GameObject.Find("mazeManager");
		
		if(getMaze)
		{
			getMaze.BroadcastMessage("startControl",SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject getUI = GameObject.Find("uiManager");
		
		if(getUI)
		{
			getUI.SendMessage("checkTotalCrystals");
		}
	}
	
	IEnumerator enableTap()
	{
		yield return new WaitForSeconds(0.1f);
		
		print ("tap enabled");
		
		canTap = true;
	}
	
	/// <summary>
	/// Does nothing while paused or while taps are blocked, or when the forward ray hits nothing.
	/// An event or door within 2.5 units receives callEvent; otherwise the weapon is used.
	/// </summary>
	void doTap()
	{
		if(Time.timeScale <= 0)
		{
			return;
		}
		
		if(!canTap)
		{
			return;
		}
	
		RaycastHit hitTap;
		
		if(Physics.Raycast(transform.position,transform.forward,out hitTap))
		{	
			if(hitTap.transform.tag == "Event" || hitTap.transform.tag == "Door")
			{
				if(hitTap.distance < 2.5f)
				{
					hitTap.transform.SendMessage("callEvent",SendMessageOptions.DontRequireReceiver);	
				} else
				{
					// When called from Update, touchCount is already below 0.15, so this check
					// passes on that path.
					if(touchCount < 0.2f)
					{
						weaponsScript.callEvent();					
					}
				}
			}
			else
			{
					if(touchCount < 0.2f)
					{
						weaponsScript.callEvent();	
					}
			}
		}
	}
	
	/// <summary>
	/// Left and right requests exclude each other and are cleared after 1.25 s by resetCall.
	/// </summary>
	void callLeft()
	{
		calledLeft = true;
		calledRight = false;
		
		StartCoroutine(resetCall());
	}
	
	void callRight()
	{
		calledRight = true;
		calledLeft = false;
		
		StartCoroutine(resetCall());
	}
	
	IEnumerator resetCall()
	{
		yield return new WaitForSeconds(1.25f);
		
		calledLeft = false;
	 	calledRight = false;
	}
	
	/// <summary>
	/// Starts a one-cell step only when idle and the front wall is at least 1.5 units away.
	/// </summary>
	public void moveForward()
	{
		if(canMove == true && frontDist >= 1.5f)
		{
			movingForward = true;
		
		//set up the recall
			if(oldEnd != Vector3.zero)
			{
				// Reverses an interrupted step. For example, a step from A to B stopped at goTime
				// 0.4 by moveBackward, which faced the other way; here start is B, end becomes B
				// plus the new direction (A), and goTime is 0.6. The Lerp resumes at the same
				// spot, 40% of the way from A, and walks back to A. A step that had finished
				// (oldGoTime ≥ 1) restarts from 0.
				start = end;
				
				end = oldEnd;
				
				oldEnd = Vector3.zero;
				
				if(oldGoTime < 1)
				{
					goTime = 1 - oldGoTime;
				} else
				{
					goTime = 0;
				}
			} else
			{
				start = transform.position;
				end = transform.position;
				
				goTime = 0;
			}
			
		
			// The footstep plays 0.25 s into the step and is skipped while jumping.
			if(canJump == false)
			{
				StartCoroutine(playStep());
			}
		
			canMove = false;
					
			startAngle = endAngle;
			
			if(dir == 1)
			{
				end += new Vector3(1,transform.position.y,0);
			}
			
			if(dir == 2)
			{
				end += new Vector3(0,transform.position.y,-1);
			}
			
			if(dir == 3)
			{
				end += new Vector3(-1,transform.position.y,0);
			}
			
			if(dir == 4)
			{
				end += new Vector3(0,transform.position.y,1);
			}
		}
	}
	
	/// <summary>
	/// A 180° turn that needs more than 1 unit behind and no turn already running. It does not
	/// check canMove, so it can cut into a forward step; end and goTime are saved so moveForward
	/// can reverse that step.
	/// </summary>
	public void moveBackward()
	{
		if(backDist > 1 && isTurning == false)
		{
			movingForward = false;
		
			canMove = false;
			isTurning = true;
			
			//old recall
			oldEnd = end;
			oldGoTime = goTime;
			
			goTime = 0;
			
			
			
			if(dir == 1)
			{
				startAngle = new Vector3(0,90,0);
			}
			
			if(dir == 2)
			{
				startAngle = new Vector3(0,180,0);
			}
			
			if(dir == 3)
			{
				startAngle = new Vector3(0,270,0);
			}
			
			if(dir == 4)
			{
				startAngle = new Vector3(0,360,0);
			}
			
			endAngle = startAngle;
			
			endAngle += new Vector3(0,-180,0);
			
			// The wrap maps facing 1 to 3, 2 to 4, 3 to 1 and 4 to 2.
			dir -= 2;
			
			if(dir <= 0)
			{
				dir += 4;
			}
		}
	}
	
	/// <summary>
	/// A new jump starts only when none is running and remembers the takeoff height.
	/// </summary>
	void callJump()
	{
		if(canJump == false)
		{
			GetComponent<AudioSource>().PlayOneShot(jumpSound);
		
			canJump = true;
			
			jumpTime = 0;
			
			lastJumpPos = transform.position.y;
		}
	}
	
	/// <summary>
	/// Rotates -90° from the angle dir implies and decrements dir, wrapping 1 to 4; from dir 1 the
	/// yaw goes from 90 to 0.
	/// </summary>
	public void moveLeft()
	{
		if(canMove == true)
		{
			calledLeft = false;
			calledRight = false;
				
			isTurning = true;
			goTime = 0;
			
			canMove = false;
				
			if(dir == 1)
			{
				startAngle = new Vector3(0,90,0);
			}
			
			if(dir == 2)
			{
				startAngle = new Vector3(0,180,0);
			}
			
			if(dir == 3)
			{
				startAngle = new Vector3(0,270,0);
			}
			
			if(dir == 4)
			{
				startAngle = new Vector3(0,360,0);
			}
			
			endAngle = startAngle;
			
			endAngle += new Vector3(0,-90,0);
			
			dir -= 1;
			
			if(dir == 0)
			{
				dir = 4;
			}
		}
	}
	
	/// <summary>
	/// Rotates +90° and increments dir, wrapping 4 to 1; from dir 4 the yaw goes from 360 to 450.
	/// </summary>
	public void moveRight()
	{
		if(canMove == true)
		{
			calledLeft = false;
			calledRight = false;
				
			isTurning = true;
			goTime = 0;
			
			canMove = false;
				
			if(dir == 1)
			{
				startAngle = new Vector3(0,90,0);
			}
			
			if(dir == 2)
			{
				startAngle = new Vector3(0,180,0);
			}
			
			if(dir == 3)
			{
				startAngle = new Vector3(0,270,0);
			}
			
			if(dir == 4)
			{
				startAngle = new Vector3(0,360,0);
			}
			
			endAngle = startAngle;
			
			endAngle += new Vector3(0,90,0);
			
			dir += 1;
			
			if(dir == 5)
			{
				dir = 1;
			}
		}
	}
	
	IEnumerator playStep()
	{
		yield return new WaitForSeconds(0.25f);
		
		// Each step gets a random pitch between 0.7 and 0.85.
		playerSound.pitch = Random.Range(0.7f,0.85f);
		
		if(footStep)
		{
			playerSound.PlayOneShot(footStep);
		}
	}
	
	void startMoving()
	{
		canControl = true;
	}
	
	/// <summary>
	/// Traps do nothing while mid-jump or without control. The trapper upgrades give a chance to
	/// dodge, with trapper2 taking precedence.
	/// </summary>
	void trapHit()
	{
		if(canControl && !canJump)
		{
			int trapper1 = PlayerPrefs.GetInt ("trapper1");
			int trapper2 = PlayerPrefs.GetInt ("trapper2");
			
			if(trapper1 > 0 || trapper2 > 0)
			{
				int dodgeChance = 0;
				
				if(trapper1 > 0)
				{
					dodgeChance = 25;
				}
				
				if(trapper2 > 0)
				{
					dodgeChance = 50;
				}
				
				int ranInt = UnityEngine.Random.Range(0,100);
				
				// Range(0,100) yields 0–99, so at 25 the rolls 0–25 dodge: 26 of 100.
				if(ranInt > dodgeChance)
				{
					gotHit();
				}
				
			} else
			{			
				gotHit();
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			// An enemy entering this trigger receives noXpGotHit with 10.
			other.transform.SendMessage ("noXpGotHit", 10);
		}
	}
	
	void gotHit()
	{		
		//thickskin.1
		if(PlayerPrefs.GetInt("thickskin1") > 0)
		{
			// With thickskin1, a roll of 0 out of 0–9 (1 in 10) clears canHurt, so this hit is
			// ignored.
			int ranInt = UnityEngine.Random.Range(0,10);
			
			if(ranInt == 0)
			{
				canHurt = false;
				
				StartCoroutine(resetHurt());
			}
		}
		
		// canHurt gives half a second of immunity after each hit; reaching 0 health starts doDeath
		// instead of the hurt animation.
		if(canHurt == true && invincible == false)
		{
			canHurt = false;
		
			BroadcastMessage("doCameraShake",0.25f);
		
			StartCoroutine(resetHurt());
			
			health --;
			
			GameObject.Find("uiManager").SendMessage("updateHealth",health);
			
			PlayerPrefs.SetInt ("currentHealth", health);
			
			
			GetComponent<AudioSource>().PlayOneShot(hurtSound);
			
			if(health <= 0)
			{
				StartCoroutine(doDeath());
			}
			else
			{
				GameObject.Find("Canvas").BroadcastMessage("hurtAnimation",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void explosiveHit()
	{
	}
	
	void addHealth(int amount)
	{
		// Adds exactly one point whatever amount is passed, capped at the maximum, and saves the
		// result.
		health += 1;
		
		if(health > origHealth)
		{
			health = origHealth;
		}
			
		GameObject.Find("uiManager").SendMessage("updateHealth",health);
		
		PlayerPrefs.SetInt ("currentHealth",health);
	}
	
	IEnumerator resetHurt()
	{
		yield return new WaitForSeconds(0.5f);

		canHurt = true;	
	}
	
	/// <summary>
	/// Besides blocking damage, the sprint upgrades raise the step rate: sprint1 gives 1.5 and
	/// sprint2 gives 2.0, with sprint2 taking precedence.
	/// </summary>
	void startInvincible()
	{
		invincible = true;
		
		
	//sprint.1
		int sprint1 = PlayerPrefs.GetInt ("sprint1");
		int sprint2 = PlayerPrefs.GetInt ("sprint2");
		
		if(sprint1 > 0)
		{
			hammerSpeed = 1.5f;
		}
		
		if(sprint2 > 0)
		{
			hammerSpeed = 2.0f;
		}
	}
	
	void endInvincible()
	{
		invincible = false;
		
		hammerSpeed = 1.0f;
	}
	
	void doExit()
	{
		// Damage stays blocked from here on, since only endInvincible clears the flag.
		invincible = true;
		
		GetComponent<AudioSource>().PlayOneShot(exitSound);
	}
	
	IEnumerator doDeath()
	{
	
		// The canControl check and clearing it make the death run once. After a 1 s fade and save,
		// the revive menu opens.
		if(canControl == true)
		{
			GetComponent<AudioSource>().PlayOneShot(deathSound);
		
			canControl = false;
			
			GameObject.Find("Canvas").BroadcastMessage("doDeathFade",SendMessageOptions.DontRequireReceiver);
			
			GameObject.Find("uiManager").SendMessage("saveContent",SendMessageOptions.DontRequireReceiver);
			
			yield return new WaitForSeconds(1);
			
			GameObject getRevive = GameObject.Find("reviveManager");
			
			if(getRevive)
			{
				getRevive.SendMessage("openReviveMenu",SendMessageOptions.DontRequireReceiver);	
			}
		}
	}
	
	IEnumerator freezeHit()
	{
		// Freezes for 4 s, then, if the ice is still unbroken, shakes for 1 s and breaks it. Five
		// presses in Update can break it sooner, which skips this branch.
		freezeCount = 0;
	
		frozenText.enabled = true;
		
		frozenSprite.SetActive(true);
		
		crackSprite.SetActive(true);
		
		
		
		frozen = true;
		
		//after x seconds
		yield return new WaitForSeconds(4);
		
		if(frozen)
		{
			BroadcastMessage("doCameraShake",1.0f,SendMessageOptions.DontRequireReceiver);
		
			yield return new WaitForSeconds(1);
			
			stopFrozen();
		}
	}
	
	void stopFrozen()
	{
		GetComponent<AudioSource>().PlayOneShot(freezeBreak);
	
		
		frozenSprite.SetActive(false);
		
		crackSprite.SetActive(false);
	
		frozenText.enabled = false;
		
		frozen = false;
	}
	
	void stopForBomb()
	{
	}
	
	void stopPlayer()
	{
		holding = true;
	}
	
	void resumePlayer()
	{
		holding = false;
	}
	
	IEnumerator gameOver()
	{
		//remove items
		BroadcastMessage("deleteItems");
		// Clears inventory, level and keys before fading out.
		PlayerPrefs.SetInt ("arrowQuantity",0);
		PlayerPrefs.SetInt ("bombQuantity",0);
		PlayerPrefs.SetInt ("currentLevel",0);
		PlayerPrefs.SetInt ("keys",0);
	
		GameObject.Find("Canvas").BroadcastMessage("doFadeOut",SendMessageOptions.DontRequireReceiver);
		
		yield return new WaitForSeconds(1);
		
		
		//show the game over
		PlayerPrefs.SetInt ("isGameOver",1);
		
		// After the fade, flags game over, clears the stored seed and loads the experience scene.
		PlayerPrefs.SetInt ("lastSeed",0);
		
		SceneManager.LoadScene ("experience");
	}
	
	IEnumerator revivePlayer()
	{
		// Refills health to the maximum without saving it to PlayerPrefs.
		health = origHealth;
		
		GameObject getUI = GameObject.Find("uiManager");
		
		getUI.SendMessage("updateHealth",health);
		
		GameObject.Find("Canvas").BroadcastMessage("reverseDeathFade",SendMessageOptions.DontRequireReceiver);
		
		GetComponent<AudioSource>().PlayOneShot(reverseDeathSound);
		
		yield return new WaitForSeconds(1);
	
		canControl = true;
		
		// Control returns after the fade, but firstTap is false, so another press must go through
		// startPlayer to resume movement.
		firstTap = false;
	}
	
	/// <summary>
	/// Teleports during a fade. pos packs the grid x in pos.x, the grid z in pos.y and the facing
	/// in pos.z; for example, (3, 7, 2.0) places the player at x 3, z 7, facing 180.
	/// </summary>
	IEnumerator moveToPosition(Vector3 pos)
	{
		canControl = false;
		
		GameObject.Find("Canvas").BroadcastMessage("fadeInAndOut",SendMessageOptions.DontRequireReceiver);
	
		yield return new WaitForSeconds(1);
		
		// Setting goTime to 1 and canMove to true ends any step that was in progress.
		canMove = true;
		goTime = 1;
		
		transform.position = new Vector3(pos.x,transform.position.y,pos.y);
		
		dir = Mathf.FloorToInt(pos.z);
		
		if(dir == 1)
		{
			startAngle = new Vector3(0,90,0);
		}
		
		if(dir == 2)
		{
			startAngle = new Vector3(0,180,0);
		}
		
		if(dir == 3)
		{
			startAngle = new Vector3(0,270,0);
		}
		
		if(dir == 4)
		{
			startAngle = new Vector3(0,360,0);
		}
		
		// The room named after the current portal type plus "Room" is told the new facing.
		string type = GameObject.Find("mazeManager").GetComponent<mazeManager>().getPortalType();
		
		if(type != null)
		{
			GameObject.Find(type + "Room").BroadcastMessage("getPlayerDir",dir,SendMessageOptions.DontRequireReceiver);
		}
		
		transform.eulerAngles = startAngle;
	
		endAngle = startAngle;
		start = transform.position;
		end = start;
		
		yield return new WaitForSeconds(1);
		
		canControl = true;
	}
}
