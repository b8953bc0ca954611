/*
 * Builds a grid maze of cell prefabs for each level, trims it, then places the exit, optional
 * portal and spawns. Start derives size and biome from saved progress and calls generateAllCells,
 * which instantiates cells named "x{x}z{z}" and starts the checkWalls coroutine. checkWalls sets
 * each cell's walls, broadcasts checkNeighbors and then runs checkFinishedMaze, which compares the
 * names recorded by newConnectedCell against allCells. An accepted maze goes through removeExcess
 * and findCorners, which picks the exit and then runs the spawn, player and level-display steps in
 * order; rejected mazes go back through generateNew.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[System.Serializable]
public class mazeManager : MonoBehaviour {
/// <summary>
/// Biome prefabs; biomeType indexes into this array, and that one prefab is instantiated for every
/// cell.
/// </summary>
public GameObject[] cellTypes;
public IntVector2 mazeSize;
/// <summary>
/// Removal odds for in-between cells: a cell is dropped when Random.Range(0, value) is at most 1,
/// so a value of 3 drops roughly one cell in three.
/// </summary>
public float xLikeliness = 3;
public float zLikeliness = 3;

public bool isForMenu = false;
public bool tutorial = false;
public bool boss = false;

/// <summary>
/// Each spawnFrequency supplies the startLevel, min and max read by the matching spawn routine
/// below.
/// </summary>
public spawnFrequency enemyRange;
public spawnFrequency trapRange;
public spawnFrequency enemyTrapRange;

public GameObject portalPipe;
public GameObject survivalPipe;

public GameObject toadRoom;
public GameObject survivalRoom;

public bool debugCorridor = false;

/// <summary>
/// allCells holds the live cell GameObjects, while newCells holds cell name strings that
/// newConnectedCell keeps free of duplicates.
/// </summary>
private Array allCells;
private Array newCells;
private Array allCorners;

/// <summary>
/// Cells with neighbours on exactly one opposite pair; the quest and spawn routines draw only from
/// this list.
/// </summary>
private Array allHalls;

/// <summary>
/// Used both as the y position of every cell and as the height argument passed to generateNew.
/// </summary>
private int floorHeight = -1;
private int biomeType;
/// <summary>
/// Counts exit placement retries so the recursion in findCorners stops after eleven attempts.
/// </summary>
private int exitCounter;
private int currentLevel;

/// <summary>
/// Stays null unless a toad or survival portal is actually spawned.
/// </summary>
private string portalType;
 
private int chestCount;
private int crystalCount;
private int enemyCount;
private int soldierCount;

public void Start () {
	if (boss == true) {
	}
	else if (boss == false) {
		PlayerPrefs.SetInt("defeatedBoss", 0);
		// Example: a stored level of 7 gives floor(7/3)+11 = 13; the clamp below keeps the size
		// within 11 to 15.
		int currentMazeSize = Mathf.FloorToInt(PlayerPrefs.GetInt("currentLevel") / 3f) + 11; //slowly increase maze size (max 15)
		currentMazeSize = Mathf.Clamp(currentMazeSize, 11, 15);
		if (isForMenu == true) {
			currentMazeSize = 13;
		}
		
		mazeSize.x = currentMazeSize;
		mazeSize.z = currentMazeSize;
		
		// currentLevel is one more than the stored value, so it is the level now being played.
		currentLevel = PlayerPrefs.GetInt("currentLevel")+1;
		
		if (currentLevel == 10) {
			GameObject leaderboard = GameObject.Find("AndroidLeaderboard");
			if (leaderboard) {
    			leaderboard.SendMessage("submitAchievement", "stage10");
    		}
		}
		
		// Marks the next level as a boss level when currentLevel is 4, 10, 16 and so on.
		if ((currentLevel+2)%6 == 0) {
			PlayerPrefs.SetInt("bossNext", 1);
		}
		else {
			PlayerPrefs.SetInt("bossNext", 0);
		}
		
		if (tutorial == false) {
			//keep map on odd number
			
			if (mazeSize.x %2 == 0) {
				// Even indices always hold cells, so an odd size keeps the last row and column on
				// an even index; a size of 12 becomes 13.
				mazeSize.x += 1;
			}
			if (mazeSize.z %2 == 0) {
				mazeSize.z += 1;
			}
			
			allCells = new Array();
			newCells = new Array();
			
			// With excludedTypes at 1 the last cellTypes entry can never be picked, because
			// integer Random.Range excludes its upper bound; it is only allowed when scifi1 is
			// positive and a coin flip lands on 0.
			int excludedTypes = 1;
			if (PlayerPrefs.GetInt("scifi1") > 0) {
				int scfiRoll = Random.Range(0, 2);
				if (scfiRoll == 0) {
					excludedTypes = 0;
				}
			}
			
			biomeType = Random.Range(0, cellTypes.Length-excludedTypes);
			
			PlayerPrefs.SetString("lastBiomeType", cellTypes[biomeType].name);
			
			generateAllCells(cellTypes[biomeType]);
		}
		else if (tutorial == true) { //no map for tutorial
			// The tutorial builds no cells; this size is only sent to the map camera.
			mazeSize.x = 13;
		}
		
		GameObject mCamera = GameObject.Find("mapCamera");
		if (mCamera) {
    		mCamera.BroadcastMessage("updateSize", mazeSize.x);
    	}
	}
}	
	
public void generateAllCells(GameObject obj) {
	if (obj == null) {
		//nothing
	}
	else if (obj != null) {
		// Pattern by parity: even x with even z always spawns, odd x with odd z never does, odd x
		// with even z is dropped with xLikeliness odds, and even x with odd z with zLikeliness
		// odds. The condition reads (z>1 && x==0) || x>0, so cells x0z0 and x0z1 are always kept.
		for(int x = 0; x < mazeSize.x; x++) {
			for (int z = 0; z < mazeSize.z; z++) {
				
					int modulo = x % 2;
					bool spawnAble = true;
					float rando;
					if (modulo == 1) {
						modulo = z % 2;
						if (modulo == 1) {
							spawnAble = false;
						}
						
						
						rando = Random.Range(0, xLikeliness);
						if (rando <= 1) {
							spawnAble = false;
						}
					
					}
					else if (z>1 && x == 0 || x > 0) {
						modulo = z % 2;
						if (modulo == 1) {
							rando = Random.Range(0, zLikeliness);
							if (rando <= 1) {
								spawnAble = false;
							}
						}
					}
					if (spawnAble == true) {
						GameObject newCell = Instantiate(obj, new Vector3(x*2, floorHeight, z*2), Quaternion.Euler(0, 0, 0)) as GameObject;
					
						newCell.transform.parent = transform;
						// This name is the key that checkWalls parses and that newConnectedCell
						// and removeExcess compare against.
						newCell.transform.name = "x" + x + "z" + z;
						
						allCells.Add(newCell);
					}
			}
		}
		StartCoroutine(checkWalls());
	}
}

public IEnumerator checkWalls() {
	yield return typeof(WaitForEndOfFrame);
	allHalls = new Array();
	for (int i = 0; i < allCells.length; i++) {
		GameObject cell = allCells[i] as GameObject;
		string cellName = cell.transform.name;
		//create new data
		int breakDown = cellName.IndexOf("z");
		// Example: "x12z4" has z at index 3, so Substring(1, 2) gives 12 and Substring(4, 1) gives
		// 4.
		int xPos = int.Parse(cellName.Substring(1, breakDown-1));
		int zPos = int.Parse(cellName.Substring(breakDown+1, cellName.Length-breakDown-1));

		// Neighbours are one index away: top and bot vary x, left and right vary z.
		string top = "x"+(xPos-1)+"z"+zPos;
		string bot = "x"+(xPos+1)+"z"+zPos;
		string left = "x"+xPos+"z"+(zPos+1);
		string right = "x"+xPos+"z"+(zPos-1);
		
		Vector4 neiDirection;
		
		int topFound = 0;
		int botFound = 0;
		int leftFound = 0;
		int rightFound = 0;
		
		// Every cell is compared with every other cell by name, so this pass costs n squared
		// comparisons.
		for (int j = 0; j < allCells.length; j++){
			GameObject refCell = allCells[j] as GameObject;
			string refName = refCell.transform.name;
			if (refName == top) {
				topFound = 1;
			}
			if (refName == bot) {
				botFound = 1;
			}
			if (refName == left) {
				leftFound = 1;
			}
			if (refName == right) {
				rightFound = 1;
			}
		
		}
		
		//do hall check here
		if (topFound == 1 && botFound == 1 && leftFound == 0 && rightFound == 0 || leftFound == 1 && rightFound == 1 && topFound == 0 && botFound == 0) {
			allHalls.Add(cell);
		}
		neiDirection = new Vector4(topFound, botFound, leftFound, rightFound);
		// A cell with no neighbours is hidden and removed; i-- keeps the element that shifts into
		// slot i from being skipped.
		if (neiDirection.x == 0 && neiDirection.y == 0 && neiDirection.z == 0 && neiDirection.w == 0) {
			cell.SetActive(false);
			allCells.RemoveAt(i);
			i--;
		}
		if (cell != null) {
			cellManager attCell = cell.GetComponent<cellManager>();
			
			bool isStart = false;
			// Only the cell at grid origin is flagged as the start when its walls are added.
			if (cell.transform.name == "x0z0") {
				isStart = true;
			}
			
			attCell.addWalls(neiDirection, isStart);
		}
	}
	
	// After pruning, the first remaining cell is where the checkNeighbors broadcast begins.
	GameObject bottomCell = allCells[0] as GameObject;
	yield return typeof(WaitForEndOfFrame);
	bottomCell.BroadcastMessage("checkNeighbors");
	yield return typeof(WaitForEndOfFrame);
	StartCoroutine(checkFinishedMaze());
	
}
	
/// <summary>
/// Linear scan that records each name once, so repeated calls for the same cell don't inflate the
/// walkable count.
/// </summary>
public void newConnectedCell(string nme) {
	for (int i = 0; i < newCells.length; i++) {
		string checkCell = newCells[i] as string;
		if (nme == checkCell) {
			return;
		}
	}
	newCells.Add(nme);
}	


/// <summary>
/// Destroys every current cell and resets both lists, but only rebuilds when height is below 6;
/// each call shown passes floorHeight, which is -1.
/// </summary>
public void generateNew(int height) {
	for(int a = 0; a < allCells.length; a++) {
		GameObject oldCell = allCells[a] as GameObject;
		Destroy(oldCell);
	}
	allCells.Clear();
	allCells = new Array();
	
	newCells.Clear();
	newCells = new Array();
	if (height < 6) {
		generateAllCells(cellTypes[biomeType]);	
	}
} 

public IEnumerator checkFinishedMaze() {
	yield return typeof(WaitForEndOfFrame);
	if (isForMenu) {
		// The menu maze waits five seconds before checking and is never regenerated when too
		// small.
		yield return new WaitForSeconds(5);
	}
	Debug.Log("Walkable Size: "+newCells.length);
	Debug.Log("Total Size: "+allCells.length);
	// At least three quarters of the cells must be recorded: with 80 cells, 60 names are needed.
	float minSize = (allCells.length/4f)*3;
	if (newCells.length >= minSize) { //remove cells not used
		removeExcess();
	}
	else {
		if (isForMenu == false) {
			Debug.LogWarning("Maze is not large enough to use, resetting.");
			generateNew(floorHeight);
		}
	}
	
} 

public void removeExcess() {
	for (int a = 0; a < allCells.length; a++) {
		bool found = false;
		GameObject currentCell = allCells[a] as GameObject;
		string currentName = currentCell.transform.name;
		for (int b = 0; b < newCells.length; b++) {
			string bCell = newCells[b] as string;
			if (bCell == currentName) {
				found = true;
			}
		}
		if (found == false) { //remove Cell
			currentCell.SetActive(false);
			// a -= 1 re-checks the slot that the removal shifted the next cell into.
			allCells.RemoveAt(a);
			a -= 1;
		}
	}

	findCorners();
}

public void findCorners() {
	// Reached only through the retry recursion below; the counter is reset before rebuilding.
	if (exitCounter > 10) {
		Debug.LogWarning("Search for exit occurred too many times. Resetting Maze.");
		exitCounter = 0;
		generateNew(floorHeight);
	}
	else {
		allCorners = new Array();
		int cornersFound = 0;
		for(int a = 0; a < allCells.length; a++) {
			GameObject currentCell = allCells[a] as GameObject;
			cellManager currentManager = currentCell.GetComponent<cellManager>();
			bool cornerCheck = currentManager.checkCorner();
			if (cornerCheck == true) {
				allCorners.Add(currentCell);
				cornersFound++;
			}
		}
		// Requiring five corners leaves enough distinct corners for the level 1 picks and the
		// portal loops, which exclude at most the exit and the start.
		if ( cornersFound < 5) {
			Debug.LogWarning(cornersFound+" corners available was start. Resetting.");
			exitCounter = 0;
			generateNew(floorHeight);
		}
		else {
			Debug.Log(cornersFound+" corners found.");
			int index = Random.Range(0, allCorners.length);
			GameObject exitCorner = allCorners[index] as GameObject;
			GameObject player = GameObject.Find("Player");
			
			float distance;
			if (player) {
				distance = Vector3.Distance(player.transform.position, exitCorner.transform.position);
			}
			else {
				if (isForMenu == true) {
					// Without a player the menu uses 11 so the first chosen corner passes the
					// distance check.
					distance = 11;
				}
				else {
					Debug.LogError("Maze Manager could not find the player! Stopping generator.");
					return;
				}
			}
			
			if (distance > 10) {
				exitCorner.SendMessage("setAsExit");
				
			}
			else {
				Debug.LogWarning("Exit is too close to player. Finding new corner.");
				exitCounter += 1;
				allCorners.Clear();
				findCorners();
				return;
			}
			// Level 1 always gets a weapon corner and a quest corner, each distinct from the exit
			// and from each other.
			if (currentLevel == 1) {
				Debug.Log("LEVEL 1");
				int encounter1 = Random.Range(0, allCorners.length);
				int encounter2 = Random.Range(0, allCorners.length);
				while (encounter1 == index) {
					encounter1 =  Random.Range(0, allCorners.length);
				}
				while (encounter2 == index || encounter2 == encounter1) {
					encounter2 =  Random.Range(0, allCorners.length);
				}
				GameObject enc1 = allCorners[encounter1] as GameObject;
				GameObject enc2 = allCorners[encounter2] as GameObject;
				
				Debug.Log("Exit: "+index+" | Weapon: "+encounter1+" | Quest: "+encounter2);
				
				enc1.BroadcastMessage("forceWeapon", SendMessageOptions.DontRequireReceiver);
				enc2.BroadcastMessage("forceQuest", SendMessageOptions.DontRequireReceiver);
			}
			else {
				// The two pipes split a coin flip, each then having a one in ten chance, so a
				// portal appears about one time in twenty when both prefabs are set; if the chosen
				// pipe is null nothing spawns.
				int decider = Random.Range(0, 2);
				if (portalPipe != null && decider == 0) {
					int spawnPortal = Random.Range(0, 10);
					if (spawnPortal == 0) {
						int portalIndex = Random.Range(0, allCorners.length);
						GameObject portalCorner = allCorners[portalIndex] as GameObject;
						while (portalIndex == index || portalCorner.transform.name == "x0z0") {
							portalIndex  = Random.Range(0, allCorners.length);
							portalCorner = allCorners[portalIndex] as GameObject;
						}
						GameObject cornerCell = allCorners[portalIndex] as GameObject;
						// Cells sit at x*2 and z*2, so position (0, 0) is the start cell x0z0.
						if (cornerCell.transform.position.x == 0 && cornerCell.transform.position.z == 0) {
							Debug.LogWarning("Portal tried to spawn in entrance. Portal spawn canceled: "+cornerCell.transform.position);
						}
						else {
							toadRoom.SetActive(true);
							GameObject pipeFab = Instantiate(portalPipe, cornerCell.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
							pipeFab.transform.parent = cornerCell.transform;
							
							cornerCell.BroadcastMessage("forcePortal", SendMessageOptions.DontRequireReceiver);
							
							portalType = "toad";
							Debug.Log("Portal spawned");
						}
					}
					else {
						Debug.Log("Portal did not spawn based on chance: "+spawnPortal);
					}
				}
				else if (decider == 1 && survivalPipe != null) { //survival pipe/portal
					int randomSpawn = Random.Range(0, 10);
					if (randomSpawn == 0) {
						int survivalIndex = Random.Range(0, allCorners.length);
						GameObject survivalCorner = allCorners[survivalIndex] as GameObject;
						while (survivalIndex == index || survivalCorner.transform.name == "x0z0") {
							survivalIndex  = Random.Range(0, allCorners.length);
							survivalCorner = allCorners[survivalIndex] as GameObject;
						}
						GameObject surCornerCell = allCorners[survivalIndex] as GameObject;
						if (surCornerCell.transform.position.x == 0 && surCornerCell.transform.position.z == 0) {
							Debug.LogWarning("Portal tried to spawn in entrance. Portal spawn canceled: "+surCornerCell.transform.position);
						}
						else {
							survivalRoom.SetActive(true);
							GameObject surPipeFab = Instantiate(survivalPipe, surCornerCell.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
							surPipeFab.transform.parent = surCornerCell.transform;
							
							surCornerCell.BroadcastMessage("forcePortal", SendMessageOptions.DontRequireReceiver);
							
							portalType = "survival";
							Debug.Log("Portal spawned");
						}
					}
					else {
						Debug.Log("Portal did not spawn based on chance: "+randomSpawn);
					}
				
				}
			}
			// These run only after the exit is placed and in this order; activatePlayer starts
			// player movement, then showLevel posts the biome name.
			setRandomEnemies();
			setRandomTraps();
			setRandomTrapEnemies();
			activatePlayer();
			showLevel();
		}
	}

}

public string getPortalType() {
	return portalType;
}

/// <summary>
/// Maps biomeType 0 to 8 to a display name; any other value sends null.
/// </summary>
public void showLevel() {
	string biomeName = null;
	if (biomeType == 0) {
		biomeName = "地牢";
	}
	if (biomeType == 1) {
		biomeName = "地窖";
	}
	if (biomeType == 2) {
		biomeName = "迷宫";
	}
	if (biomeType == 3) {
		biomeName = "寺庙";
	}
	if (biomeType == 4) {
		biomeName = "墓穴";
	}
	if (biomeType == 5) {
		biomeName = "洞";
	}
	if (biomeType == 6) {
		biomeName = "废墟";
	}
	if (biomeType == 7) {
		biomeName = "冻原";
	}
	if (biomeType == 8) {
		biomeName = "Corridor Z";
	}
	GameObject UI = GameObject.Find("uiManager");
	if (UI) {
		UI.SendMessage("showLevel", biomeName);
	}
}

public void activatePlayer() {
	GameObject player = GameObject.Find("Player");
	if (player) {
		player.SendMessage("startMoving");
		player.BroadcastMessage("updateLight", biomeType);
	}
	
	if (isForMenu == false) {
		GameObject UI = GameObject.Find("Canvas");
		if (UI) {
			UI.BroadcastMessage("doFadeIn", SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>
/// Draws up to 101 random halls, requiring one more than 10 units from the player and active; with
/// no player every draw fails until the bail-out.
/// </summary>
public void setRandomQuestCell() {
	bool found = false;
	int bailOut = 0;
	while(found == false) {
		int hallIndex = Random.Range(0, allHalls.length);
		GameObject cell = allHalls[hallIndex] as GameObject;
		
		GameObject player = GameObject.Find("Player");
		if (player) {
			float distance = Vector3.Distance(player.transform.position, cell.transform.position);
			if (distance > 10 && cell.activeInHierarchy) {
				Debug.Log(cell.name);
				cell.BroadcastMessage("spawnQuestItem");
				found = true;
				break;
			}
		}
		bailOut++;
		if (bailOut > 100) {
			found = true;
			Debug.LogWarning("No appropriate cell was found for spawning a quest item. Stopping search.");
			break;
		}
	}
	
} 

public void setRandomEnemies() {
	int spawned = 0;
	int bailOut = 0;
	
	if (currentLevel >= enemyRange.startLevel) {
		int rando = Random.Range(0,2);
		// Example: start level 2, min 1, level 16 and rando 1 give 16; the excess of 6 above 10 is
		// halved to 3, giving 13, and then the clamp to min and max applies.
		int amount = (currentLevel-enemyRange.startLevel)+enemyRange.min+rando;
		if (amount > 10) {
			int remove = amount-10;
			float subRemove = remove*1f/2f;
			int round = Mathf.FloorToInt(subRemove);
			amount = 10+round;
		}
		
		amount = Mathf.Clamp(amount, enemyRange.min, enemyRange.max);
		
		while(spawned < amount) {
			int hallIndex = Random.Range(0, allHalls.length);
			GameObject checkCell = allHalls[hallIndex] as GameObject;
			
			GameObject player = GameObject.Find("Player");
			if (player) {
				float distance = Vector3.Distance(player.transform.position, checkCell.transform.position);
				if (distance > 8 && checkCell.activeInHierarchy) {
					cellManager checkManager = checkCell.GetComponent<cellManager>();
					bool canSpawn = checkManager.spawnEnemy();
					if (canSpawn == true) {
						spawned++;
						continue;
					}
				}
			}
			// Every draw that spawns nothing counts toward the bail-out: refused, too close or inactive.
			bailOut++;
			if (bailOut > 20) {
				Debug.LogWarning("Had trouble spawning the required amount of enemies.");
				break;
			}
		}
	}
	
}


public void setRandomTraps() {
	int spawned = 0;
	int bailOut = 0;
	
	if (currentLevel >= trapRange.startLevel) {
		// Traps grow by one per level with no random bonus or halving: start level 3, min 1 and
		// level 6 give 4 before clamping.
		int amount = (currentLevel-trapRange.startLevel)+trapRange.min;
		amount = Mathf.Clamp(amount, trapRange.min, trapRange.max);
		while(spawned < amount) {
			int hallIndex = Random.Range(0, allHalls.length);
			GameObject checkCell = allHalls[hallIndex] as GameObject;
			
			GameObject player = GameObject.Find("Player");
			if (player) {
				float distance = Vector3.Distance(player.transform.position, checkCell.transform.position);
				if (distance > 8 && checkCell.activeInHierarchy) {
					cellManager checkManager = checkCell.GetComponent<cellManager>();
					bool canSpawn = checkManager.setTrap();
					if (canSpawn == true) {
						spawned++;
						continue;
					}
				}
			}
			// Every draw that spawns nothing counts toward the bail-out: refused, too close or inactive.
			bailOut++;
			if (bailOut > 20) {
				Debug.LogWarning("Had trouble spawning the required amount of traps.");
				break;
			}
		}
	}
}

public void setRandomTrapEnemies() {
	int spawned = 0;
	int bailOut = 0;
	
	if (currentLevel >= enemyTrapRange.startLevel) {
		int amount = (currentLevel-enemyTrapRange.startLevel)+enemyTrapRange.min;
		amount = Mathf.Clamp(amount, enemyTrapRange.min, enemyTrapRange.max);
		while(spawned < amount) {
			int hallIndex = Random.Range(0, allHalls.length);
			GameObject checkCell = allHalls[hallIndex] as GameObject;
			
			GameObject player = GameObject.Find("Player");
			if (player) {
				float distance = Vector3.Distance(player.transform.position, checkCell.transform.position);
				// Trap enemies only need more than 2 units of distance from the player, much
				// closer than enemies or traps.
				if (distance > 2 && checkCell.activeInHierarchy) {
					cellManager checkManager = checkCell.GetComponent<cellManager>();
					bool canSpawn = checkManager.spawnTrapEnemy();
					if (canSpawn == true) {
						spawned++;
						continue;
					}
				}
			}
			// Every draw that spawns nothing counts toward the bail-out: refused, too close or inactive.
			bailOut++;
			if (bailOut > 20) {
				Debug.LogWarning("Had trouble spawning the required amount of trap enemies.");
				break;
			}
		}
	}
}

/// <summary>
/// Each counter is pre-incremented, so the first id handed out is 1 and ids keep rising for the
/// life of this component.
/// </summary>
public int getChestId() {
	chestCount++;
	return chestCount;
}

public int getCrystalId() {
	crystalCount++;
	return crystalCount;
}

public int getEnemyId() {
	enemyCount++;
	return enemyCount;
}

public int getSoldierId() {
	soldierCount++;
	return soldierCount;
}
}
