/*
 * Builds and dresses one maze cell. addWalls takes a Vector4 of sides (x left, y right, z up, w
 * down; 1 open, 0 closed), shows walls and enables colliders on closed sides, records open sides
 * for the minimap and classifies the cell shape. Later calls place contents: addCornerItem fills
 * dead ends with a chest or crystal, and setAsExit turns the cell into the exit. spawnEnemy,
 * setTrap and spawnTrapEnemy report through their return values whether something was placed.
 * Shared flags such as canFill, canSpecial, blockedCell and spawnedCoin gate these later calls, so
 * the shape must be set before contents are added.
 */
using System.Collections;
using UnityEngine;

public class cellManager : MonoBehaviour {

	public GameObject[] leftWalls;
	public GameObject[] rightWalls;
	public GameObject[] upWalls;
	public GameObject[] downWalls;
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider upCollider;
	public Collider downCollider;
	public GameObject[] enemies;
	public GameObject[] enemies2;
	public GameObject[] enemies3;
	public GameObject[] trapEnemies;
	public GameObject exit;
	public GameObject floor;
	public GameObject trap;
	public GameObject crystal;
	public GameObject chest;
	public GameObject[] mapWalls;
	/// <summary>
	/// Scales the random range in addWalls so that index 0 of each wall array is picked far more
	/// often than the others.
	/// </summary>
	public int wallVariation = 4;
	public GameObject mapCrystal;
	public GameObject jailCell;
	public checkConnection checkConn;
	public bool debugMap = false;
	public bool isForMenu = false;
	public GameObject savePeople;
	public GameObject[] brokenWalls;
	public GameObject coinPrefab;
	public questItem[] questItems;
	public GameObject grillChest;
	public bool debugChests = false;
	public bool tutorial;
	public bool tutorialExit;
	public bool corridor = false;

	private bool corner;
	private bool hallway;
	private bool threeWay;
	private bool fourWay;
	private bool elbow;

	private bool isStartingCell = false;
	private bool isExit = false;
	private int cornerAngle;
	/// <summary>
	/// Set for each open side; activateMap draws a minimap wall piece for each set flag, and
	/// removeMapWalls clears them all.
	/// </summary>
	private bool mapLeft = false;
	private bool mapRight = false;
	private bool mapUp = false;
	private bool mapDown = false;
	private bool isCrystal = false;
	/// <summary>
	/// True only for dead-end cells that are neither the start nor the exit; addCornerItem does
	/// nothing unless it is set.
	/// </summary>
	private bool canFill = false;
	/// <summary>
	/// Object blocking this cell's entrance, registered through getBlockingDoor by a neighbouring
	/// cell; setAsExit destroys it.
	/// </summary>
	private GameObject blockingObj;
	/// <summary>
	/// Guards activateMapSquare so the colouring and blinking run once per cell.
	/// </summary>
	private bool found = false;
	/// <summary>
	/// Cleared when the cell is not a dead end, or when addCornerItem or a force method fills it;
	/// afterwards activateSavePeople and activateGoldChest only log a warning.
	/// </summary>
	private bool canSpecial = true;
	private bool blockedCell = false;
	/// <summary>
	/// Limits each cell to one coin; spawnCoin and forceSpawnCoin both check it.
	/// </summary>
	private bool spawnedCoin = false;
	private GameObject grillObj;

	/// <summary>
	/// tutorialExit marks the exit at once, but the debug switches wait one second, so debugMap
	/// draws whatever map flags addWalls has set by then.
	/// </summary>
	public IEnumerator Start () {
		if(tutorialExit){
			isExit = true;
		}
		yield return new WaitForSeconds(1);
		if(debugMap){
			activateMap();
		}
		if(debugChests){
			chest.SetActive(true);
		}
	}

	public void addWalls(Vector4 check, bool startCell){
		if(startCell){
			isStartingCell = true;
		}
		int i;
		// A closed side shows one wall variant and enables its collider. Example: 3 variants and
		// wallVariation 4 give a roll of 0 to 11; rolls 3 to 11 fall back to 0, so variant 0
		// appears 10 times in 12 and variants 1 and 2 once each. An empty array leaves only the
		// collider.
		if(check.x == 0){
			i = Random.Range(0,leftWalls.Length*wallVariation);
			if(i>leftWalls.Length-1){
				i=0;
			}
			if(leftWalls.Length > 0){
				leftWalls[i].SetActive(true);
			}
			leftCollider.enabled = true;
		}
		else{
			// An open side is remembered for the minimap instead.
			mapLeft = true;
		}
		if(check.y == 0){
			i = Random.Range(0,rightWalls.Length*wallVariation);
			if(i>rightWalls.Length-1){
				i=0;
			}
			if(rightWalls.Length > 0){
				rightWalls[i].SetActive(true);
			}
			rightCollider.enabled = true;
		}
		else{
			mapRight = true;
		}
		if(check.z == 0){
			i = Random.Range(0,upWalls.Length*wallVariation);
			if(i>upWalls.Length-1){
				i=0;
			}
			if(upWalls.Length > 0){
				upWalls[i].SetActive(true);
			}
			upCollider.enabled = true;
		}
		else{
			mapUp = true;
		}
		if(check.w == 0){
			i = Random.Range(0,downWalls.Length*wallVariation);
			if(i>downWalls.Length-1){
				i=0;
			}
			if(downWalls.Length > 0){
				downWalls[i].SetActive(true);
			}
			downCollider.enabled = true;
		}
		else{
			mapDown = true;
		}
		// openSides counts the open sides: 1 is a dead-end corner, 2 is an elbow or straight hallway, 3
		// is a three-way and 4 is a four-way.
		float openSides = check.x+check.y+check.z+check.w;
		// A dead end can hold a chest or crystal unless it is the start or exit cell; every other
		// shape loses canSpecial.
		if(openSides == 1){
			corner = true;
			if(!isStartingCell && !isExit){
				canFill = true;
			}
			cornerOrientation(check);
		}
		else{
			canSpecial = false;
		}
		// Three-way, four-way and elbow cells roll for a coin unless they are the start cell; all
		// rolls share spawnedCoin, so at most one coin results.
		if(openSides == 3){
			if(!startCell){
				spawnCoin();
			}
			threeWay = true;
		}
		if(openSides == 4){
			fourWay = true;
			if(!startCell){
				spawnCoin();
			}
		}
		// The four elbow patterns are the two-open-side cells with one of left or right open and
		// one of up or down open.
		if((check.x == 0 && check.y == 1 && check.z == 0 && check.w == 1) ||
			(check.x == 0 && check.y == 1 && check.z == 1 && check.w == 0) ||
			(check.x == 1 && check.y == 0 && check.z == 1 && check.w == 0) ||
			(check.x == 1 && check.y == 0 && check.z == 0 && check.w == 1)){
			elbow = true;
			if(!startCell){
				spawnCoin();
			}
		}
		// Straight hallways have both left and right closed, or both up and down closed; unlike
		// the other shapes they roll for a coin even in the start cell.
		if((check.x == 0 && check.y == 0 && openSides == 2) || (check.z == 0 && check.w == 0 && openSides == 2)){
			hallway = true;
			spawnCoin();
		}
		// Corridor cells always get a coin unless an earlier roll already placed one.
		if(corridor){
			forceSpawnCoin();
		}
	}

	/// <summary>
	/// Stops spawnEnemy and spawnTrapEnemy from placing anything here, removes the trap and shows
	/// the floor that setTrap hides.
	/// </summary>
	public void setBlockedCell(){
		blockedCell = true;
		Destroy(trap);
		floor.GetComponent<Renderer>().enabled = true;
	}

	/// <summary>
	/// Random.Range(0,5) gives 0 to 4, so a chest appears for 0 or 1 (2 in 5) and a crystal
	/// otherwise (3 in 5). A crystal also hides this cell's minimap walls.
	/// </summary>
	public void addCornerItem(bool blocked){
		if(canFill && !blocked){
			Destroy(savePeople);
			var i = Random.Range(0,5);
			if(i < 2){
				chest.SetActive(true);
				canSpecial = false;
				crystal.SetActive(false);
			}
			else{
				crystal.SetActive(true);
				canSpecial = false;
				chest.SetActive(false);
				removeMapWalls();
				isCrystal = true;
			}
		}
	}

	/// <summary>
	/// pos 0 and 1 move the jail cell 0.8 units along local x (negative, positive) and turn it to
	/// -90 or 90 degrees; 2 and 3 move it along local z and turn it to 0 or 180. The cellManager on
	/// orig's parent then records it as its blocking object, so setAsExit on that cell destroys it.
	/// </summary>
	public void activateJailCell(int pos, GameObject orig){
		if(jailCell != null){
			jailCell.SetActive(true);
			cellManager checkCell;
			if(pos == 0){
				var rot = jailCell.transform.eulerAngles;
				rot.y=-90;
				jailCell.transform.eulerAngles = rot;
				var posj = jailCell.transform.localPosition;
				posj.x=-0.8f;
				jailCell.transform.localPosition = posj;
			}
			if(pos == 1){
				var roti = jailCell.transform.eulerAngles;
				roti.y=90;
				jailCell.transform.eulerAngles = roti;
				var posi = jailCell.transform.localPosition;
				posi.x=0.8f;
				jailCell.transform.localPosition = posi;
			}
			if(pos == 2){
				var rotp = jailCell.transform.eulerAngles;
				rotp.y=0;
				jailCell.transform.eulerAngles = rotp;
				var posp = jailCell.transform.localPosition;
				posp.z=0.8f;
				jailCell.transform.localPosition = posp;
			}
			if(pos == 3){
				var rotz = jailCell.transform.eulerAngles;
				rotz.y=180;
				jailCell.transform.eulerAngles = rotz;
				var posz = jailCell.transform.localPosition;
				posz.z=-0.8f;
				jailCell.transform.localPosition = posz;
			}
			checkCell = orig.transform.parent.transform.GetComponent<cellManager>();
			checkCell.getBlockingDoor(jailCell);
		}
	}

	/// <summary>
	/// Same registration with the breakable wall at pos; brokenWalls must have an entry at that
	/// index.
	/// </summary>
	public void activateBreakableWall(int pos, GameObject orig){
		if(brokenWalls[pos] != null){
			brokenWalls[pos].SetActive(true);
			cellManager checkCell;
			checkCell = orig.transform.parent.transform.GetComponent<cellManager>();
			checkCell.getBlockingDoor(brokenWalls[pos]);
		}
	}

	/// <summary>
	/// A dead end has one component equal to 1, so one branch runs: it stores cornerAngle and turns
	/// exit and chest, with savePeople facing 180 degrees from them. Example: open left gives exit
	/// and chest 90 and savePeople -90.
	/// </summary>
	public void cornerOrientation(Vector4 check){
		if(check.x == 1){
			cornerAngle = 0;
			var rot = exit.transform.eulerAngles;
			rot.y=90;
			exit.transform.eulerAngles = rot;
			var roti = chest.transform.eulerAngles;
			roti.y=90;
			chest.transform.eulerAngles = roti;
			if(savePeople){
				var rotz = savePeople.transform.eulerAngles;
				rotz.y=-90;
				savePeople.transform.eulerAngles = rotz;
			}
		}
		if(check.y == 1){
			cornerAngle = 2;
			var rot2 = exit.transform.eulerAngles;
			rot2.y=-90;
			exit.transform.eulerAngles = rot2;
			var roti2 = chest.transform.eulerAngles;
			roti2.y=-90;
			chest.transform.eulerAngles = roti2;
			if(savePeople){
				var rotz2 = savePeople.transform.eulerAngles;
				rotz2.y=90;
				savePeople.transform.eulerAngles = rotz2;
			}
		}
		if(check.z == 1){
			cornerAngle = 1;
			var rot3 = exit.transform.eulerAngles;
			rot3.y=180;
			exit.transform.eulerAngles = rot3;
			var roti3 = chest.transform.eulerAngles;
			roti3.y=180;
			chest.transform.eulerAngles = roti3;
			if(savePeople){
				var rotz3 = savePeople.transform.eulerAngles;
				rotz3.y=0;
				savePeople.transform.eulerAngles = rotz3;
			}
		}
		if(check.w == 1){
			cornerAngle = 3;
			var rot4 = exit.transform.eulerAngles;
			rot4.y=0;
			exit.transform.eulerAngles = rot4;
			var roti4 = chest.transform.eulerAngles;
			roti4.y=0;
			chest.transform.eulerAngles = roti4;
			if(savePeople){
				var rotz4 = savePeople.transform.eulerAngles;
				rotz4.y=180;
				savePeople.transform.eulerAngles = rotz4;
			}
		}
	}

	/// <summary>
	/// Clears a blocking object or grill chest, hides crystal, chest, floor and savePeople and
	/// shows the exit. With the compass1 preference above zero, the exit also flashes green on the
	/// minimap.
	/// </summary>
	public void setAsExit(){
		if(blockingObj){
			Destroy(blockingObj);
		}
		isExit = true;
		if(grillObj){
			Destroy(grillObj);
		}
		crystal.SetActive(false);
		chest.SetActive(false);
		exit.SetActive(true);
		floor.SetActive(false);
		if(savePeople){
			savePeople.SetActive(false);
		}
		if(PlayerPrefs.GetInt("compass1") > 0){
			showExit();
		}
	}

	/// <summary>
	/// Only allowed while canSpecial is still set; otherwise the cell name is logged.
	/// </summary>
	public void activateSavePeople(){
		if(canSpecial){
			savePeople.SetActive(true);
		}
		else{
			Debug.LogWarning("Save people was attempted to be activated when it shouldn't! " + transform.name);
		}
	}

	/// <summary>
	/// A roll of 0 (1 in 5) spawns a grill chest at the chest's position, parented to the cell,
	/// instead of activating the chest; other rolls activate the chest. The exit cell gets neither.
	/// </summary>
	public void activateGoldChest(){
		if(canSpecial){
			var i = Random.Range(0,5);
			if(i == 0){
				Debug.Log("GRILL SHOULD HAVE BEEN SPAWNED");
				if(!isExit){
					grillObj = Instantiate(grillChest, chest.transform.position, chest.transform.rotation) as GameObject;
					grillObj.transform.parent = transform;
				}
			}
			else if(!isExit){
				chest.SetActive(true);
			}
			savePeople.SetActive(false);
			crystal.SetActive(false);
			// setGoldChest goes only to the normal chest, which a grill roll leaves inactive.
			if(i != 0){
				chest.BroadcastMessage("setGoldChest");
			}
		}
		else{
			Debug.LogWarning("Chest was attempted to be set as gold when it shouldn't! " + transform.name);
		}
	}

	public void getBlockingDoor(GameObject other){
		blockingObj = other;
	}

	/// <summary>
	/// Clearing the flags also stops later activateMap calls from redrawing these walls.
	/// </summary>
	public void removeMapWalls(){
		mapLeft = false;
		mapRight = false;
		mapUp = false;
		mapDown = false;
		for(var i=0; i < mapWalls.Length; i++){
			mapWalls[i].SetActive(false);
		}
	}

	/// <summary>
	/// mapWalls is indexed 0 left, 1 right, 2 up, 3 down. Tutorial cells ignore the flags and draw
	/// a wall for each side whose collider reference is unset or destroyed.
	/// </summary>
	public void activateMap(){
		if(!tutorial){
			if(mapLeft){
				mapWalls[0].SetActive(true);
			}
			if(mapRight){
				mapWalls[1].SetActive(true);
			}
			if(mapUp){
				mapWalls[2].SetActive(true);
			}
			if(mapDown){
				mapWalls[3].SetActive(true);
			}
		}
		else{
			if(!leftCollider){
				mapWalls[0].SetActive(true);
			}
			if(!rightCollider){
				mapWalls[1].SetActive(true);
			}
			if(!upCollider){
				mapWalls[2].SetActive(true);
			}
			if(!downCollider){
				mapWalls[3].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides only the renderers, leaving the wall objects active.
	/// </summary>
	public void deactivateMap(){
		mapWalls[0].GetComponent<Renderer>().enabled = false;
		mapWalls[1].GetComponent<Renderer>().enabled = false;
		mapWalls[2].GetComponent<Renderer>().enabled = false;
		mapWalls[3].GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// In menu mode only dead-end cells light up, without blinking. Elsewhere the square is
	/// coloured, the map walls hidden, and it toggles six times at 0.15 second steps, ending
	/// visible after about 0.9 seconds. found blocks reruns, so a later colour is ignored.
	/// </summary>
	public IEnumerator activateMapSquare(Color setColor){
		if(isForMenu){
			if(!corner){
				yield break;
			}
		}
		if(!found){
		    found = true;
		    mapCrystal.GetComponent<Renderer>().material.color = setColor;
			mapCrystal.SetActive(true);
			deactivateMap();
			if(!isForMenu){
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(false);
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(true);
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(false);
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(true);
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(false);
			    yield return new WaitForSeconds(0.15f);
			    mapCrystal.SetActive(true);
			}
		}
	}

	public void spawnQuestItem(){
		//spawns a quest item if relevant
		GameObject managerObj;
		// Looks up the quest manager by object name; with none in the scene nothing spawns.
		managerObj = GameObject.Find("questManager");
		if(managerObj){
			questManager questManager;
			questManager = managerObj.GetComponent<questManager>();
			string questId;
			questId = questManager.getQuestId();
			// Only the first item whose id matches the current quest is spawned, at ground level
			// under the cell; a missing startControl receiver is allowed.
			for(var i=0; i < questItems.Length; i++){
				if(questId == questItems[i].id){
					GameObject questItem;
					questItem = Instantiate (questItems[i].@object, new Vector3 (transform.position.x, 0, transform.position.z), Quaternion.Euler (0, 0, 0)) as GameObject;
					questItem.transform.parent = transform;
					questItem.BroadcastMessage("startControl",SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
	}

	public void spawnCoin(){
		//spawn coin based on a probability if it hasn't already spawned one
		if(!spawnedCoin){
			if(!isForMenu){
				var rand = Random.Range(0,6);
				if(rand == 0){
					spawnedCoin = true;
					GameObject coin;
					coin = Instantiate (coinPrefab, transform.position, Quaternion.Euler (270, 0, 0)) as GameObject;
					coin.transform.parent = transform;
					coin.transform.localPosition = new Vector3(0,0.2f,0);
				}
			}
		}
	}

	/// <summary>
	/// Places a coin whenever none exists yet; in menu mode it only sets the flag, which blocks
	/// later rolls.
	/// </summary>
	public void forceSpawnCoin(){
		if(!spawnedCoin){
			spawnedCoin = true;
			if(!isForMenu){
				GameObject coin;
				coin = Instantiate (coinPrefab, transform.position, Quaternion.Euler (270, 0, 0)) as GameObject;
				coin.transform.parent = transform;
				coin.transform.localPosition = new Vector3(0,0.2f,0);
			}
		}
	}

	public void showExit(){
		if(isExit){
			StartCoroutine(activateMapSquare(Color.green));
		}
	}

	public bool checkCorner(){
	    return corner;
	}

	public bool checkHallway(){
	    return hallway;
	}

	public bool checkThreeWay(){
	    return threeWay;
	}

	public bool checkFourWay(){
	    return fourWay;
	}

	public bool checkElbow(){
	    return elbow;
	}

	public bool spawnEnemy(){
		//spawns an enemy tier based on the current level
		var level = PlayerPrefs.GetInt("currentLevel");
		// Tier count grows with level: up to 5 only the first tier, 6 to 11 the first two, from 12
		// all three. Example: level 8 gives Random.Range(0,2), an even pick between tiers one and
		// two. Returns true only when an enemy was created.
		var max = 1;
		if(level > 5){
		    max = 2;
		}
		if(level > 11){
		    max = 3;
		}
		var rand = Random.Range(0, max);
		var hasEnemy = false;
		if(!blockedCell){
			int random;
			GameObject enemy;
			if(rand==0){
				//spawn first level enemies
				if(enemies.Length > 0){
			        random = Random.Range(0, enemies.Length);
					enemy = Instantiate (enemies[random], new Vector3 (transform.position.x, 0, transform.position.z), Quaternion.Euler (0, 0, 0)) as GameObject;
					enemy.transform.parent = transform;
					hasEnemy = true;
	    			Debug.Log("Spawned enemy1");
				}
				else{
	   			 	Debug.LogWarning("No enemies available for this biome.");
				}
			}
			if(rand==1){
				//spawn second level enemies
				if(enemies2.Length > 0){
			        random = Random.Range(0, enemies2.Length);
					enemy = Instantiate (enemies2[random], new Vector3 (transform.position.x, 0, transform.position.z), Quaternion.Euler (0, 0, 0)) as GameObject;
					enemy.transform.parent = transform;
					hasEnemy = true;
	    			Debug.Log("Spawned enemy2");
				}
				else{
	   			 	Debug.LogWarning("No enemies2 available for this biome.");
				}
			}
			if(rand==2){
				//spawn third level enemies
				if(enemies3.Length > 0){
			        random = Random.Range(0, enemies3.Length);
					enemy = Instantiate (enemies3[random], new Vector3 (transform.position.x, 0, transform.position.z), Quaternion.Euler (0, 0, 0)) as GameObject;
					enemy.transform.parent = transform;
					hasEnemy = true;
	    			Debug.Log("Spawned enemy3");
				}
				else{
	   			 	Debug.LogWarning("No enemies3 available for this biome.");
				}
			}
		}
		else{
			Debug.Log("Stopped enemy from spawning in a blocked path");
		}
		return hasEnemy;
	}

	public bool setTrap(){
		bool hasTrap = false;
		if(!isStartingCell){
			if(!isForMenu){
				if(trap){
					float x;
					float z;
					// Traps follow a fixed grid pattern: positions are halved, rounded and taken
					// modulo 2. Example: a cell at x 4, z 2 gives 0 and 1 and gets a trap; x 2
					// gives 1 and does not. C# keeps the sign, so negative coordinates can give -1
					// and never match.
					x = Mathf.Round(transform.position.x / 2) % 2;
					z = Mathf.Round(transform.position.z / 2) % 2;
					if(x == 0 && z == 1){
						hasTrap = true;
						trap.SetActive(true);
						// With left and right both closed the trap turns 90 degrees; the floor
						// renderer is hidden so the trap shows through.
						if(!mapLeft && !mapRight){
							var rot = trap.transform.eulerAngles;
							rot.y=90;
							trap.transform.eulerAngles = rot;
						}
						floor.GetComponent<Renderer>().enabled = false;
					}
				}
			}
		}
		return hasTrap;
	}

	/// <summary>
	/// Returns true only when a trap enemy was created; menu and blocked cells always return false.
	/// </summary>
	public bool spawnTrapEnemy(){
		var hasEnemy = false;
		if(!isForMenu){
			if(!blockedCell){
				if(trapEnemies.Length > 0){
					var random = Random.Range(0, trapEnemies.Length);
					GameObject enemy;
					enemy = Instantiate (trapEnemies[random], new Vector3 (transform.position.x, 0, transform.position.z), Quaternion.Euler (0, 0, 0)) as GameObject;
					enemy.transform.parent = transform;
					hasEnemy = true;
				}
				else{
					Debug.LogWarning("No trap enemies are available to spawn in this biome. Add some if you want them to be available in this biome.");
				}
				
			}
		}
		return hasEnemy;
	}

	/// <summary>
	/// Turns the cell into a chest that receives forceWeaponSpawn, hiding the crystal and its
	/// minimap walls and blocking further special items.
	/// </summary>
	public void forceWeapon(){
		chest.SetActive(true);
		canSpecial = false;
		crystal.SetActive(false);
		removeMapWalls();
		isCrystal = false;
		chest.BroadcastMessage("forceWeaponSpawn",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Same as forceWeapon but sends forceQuestSpawn.
	/// </summary>
	public void forceQuest(){
		chest.SetActive(true);
		canSpecial = false;
		crystal.SetActive(false);
		removeMapWalls();
		isCrystal = false;
		chest.BroadcastMessage("forceQuestSpawn",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Destroys chest, crystal and savePeople outright and clears the minimap walls and the special
	/// flag.
	/// </summary>
	public void forcePortal(){
		canSpecial = false;
		removeMapWalls();
		isCrystal = false;
		Destroy(savePeople);
		Destroy(chest);
		Destroy(crystal);
	}
}
