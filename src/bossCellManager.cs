/*
 * Configures one boss-room cell from a biome id. For each side flagged as walled, it enables that
 * side's collider and shows one randomly picked wall variant from the biome's set. It shows the
 * biome's floor unless the cell is the exit. bossWallManager calls spawnWalls once per cell at
 * start.
 */
using UnityEngine;
[System.Serializable]
public class biomeWalls{
	public string name;
	public GameObject[] walls;

}

public class bossCellManager : MonoBehaviour {
	/// <summary>
	/// Each array is indexed by the biome id passed to spawnWalls, so each needs an entry for every
	/// biome id used.
	/// </summary>
	public biomeWalls[] leftWalls;
	public biomeWalls[] rightWalls;
	public biomeWalls[] upWalls;
	public biomeWalls[] downWalls;
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider upCollider;
	public Collider downCollider;

	public GameObject[] floors;
	public GameObject mapLeft;
	public GameObject mapRight;
	public GameObject mapUp;
	public GameObject mapDown;
	public GameObject mapSquare;

	bool left;
	bool right;
	bool up;
	bool down;
	// Use this for initialization
	public virtual void  Start (){
	}

	public virtual void  spawnWalls ( bool leftWall , bool rightWall , bool upWall , bool downWall , bool exit , int id  ){
		left=leftWall;
		right=rightWall;
		up=upWall;
		down=downWall;
		if(leftWall){
			leftCollider.enabled=true;
			// Integer Random.Range excludes its upper bound, so randVal always indexes walls. With
			// three variants it is 0, 1 or 2.
			int randVal = Random.Range(0, leftWalls[id].walls.Length);
			leftWalls[id].walls[randVal].SetActive(true);
		}else{
			leftCollider.enabled=false;
		}

		if(rightWall){
			rightCollider.enabled=true;
			int randVal = Random.Range(0, rightWalls[id].walls.Length);
			rightWalls[id].walls[randVal].SetActive(true);
		}else{
			rightCollider.enabled=false;
		}

		if(upWall){
			upCollider.enabled=true;
			int randVal = Random.Range(0, upWalls[id].walls.Length);
			upWalls[id].walls[randVal].SetActive(true);
		}else{
			upCollider.enabled=false;
		}

		if(downWall){
			downCollider.enabled=true;
			int randVal = Random.Range(0, downWalls[id].walls.Length);
			downWalls[id].walls[randVal].SetActive(true);
		}else{
		downCollider.enabled=false;
		}

		if(!exit){
			floors[id].SetActive(true);
		}else{
			floors[id].SetActive(false);
		}
	}

	public virtual void  activateMap (){
	}
}
