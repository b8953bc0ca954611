/*
 * Picks the boss room's biome from the last biome tag saved in PlayerPrefs, or from the inspector
 * biome when debug is set. It then sends the matching light type to the player, shows that biome's
 * objects and builds each cell's walls. Finally it activates that biome's boss unless the boss is
 * already recorded as dead.
 */
using UnityEngine;
[System.Serializable]
public class wallCell{
	public GameObject obj;
	public bool left;
	public bool right;
	public bool up;
	public bool down;
	public bool exit;
}

public class bossWallManager : MonoBehaviour {
	public wallCell[] cells;
	public GameObject[] biomeObjects;
	public int biome;
	public bool debug;
	// Use this for initialization
	public virtual void  Start (){
		string checkTag = PlayerPrefs.GetString("lastBiomeType");
		// A tag matching none of the cases leaves biome at its inspector value and lightType at 0.
		int lightType = 0;
		if(!debug){
		if(checkTag=="dungeonCell"){
		biome=0;
		lightType=0;
		}
		if(checkTag=="templeCell"){
		biome=1;
		lightType=3;
		}
		if(checkTag=="hedgeCell"){
		biome=2;
		lightType=2;
		}
		if(checkTag=="cellarCell"){
		biome=3;
		lightType=1;
		}
		if(checkTag=="caveCell"){
		biome=4;
		lightType=5;
		}
		if(checkTag=="catacombsCell"){
		biome=5;
		lightType=4;
		}
		if(checkTag=="ruinsCell"){
		biome=6;
		lightType=6;
		}
		if(checkTag=="snowCell"){
		biome=7;
		lightType=7;
		Debug.Log("SET LIGHT TYPE: "+lightType);
		}
		if(checkTag=="corridorCell"){
		biome=0;
		lightType=0;
		}
		}else{
			// Same biome-to-light mapping as the tag branch; for example, biome 4 gives light type
			// 5.
			if(biome==0)lightType=0;
			if(biome==1)lightType=3;
			if(biome==2)lightType=2;
			if(biome==3)lightType=1;
			if(biome==4)lightType=5;
			if(biome==5)lightType=4;
			if(biome==6)lightType=6;
			if(biome==7)lightType=7;
		}

		GameObject getPlayer = GameObject.Find("Player");
		if(getPlayer)getPlayer.BroadcastMessage("updateLight", lightType, SendMessageOptions.DontRequireReceiver);
		biomeObjects[biome].SetActive(true);
		for(int i=0; i<cells.Length; i++){
			cells[i].obj.GetComponent<bossCellManager>().spawnWalls(cells[i].left, cells[i].right, cells[i].up, cells[i].down, cells[i].exit, biome);
		}
		GameObject getBosses = GameObject.Find("Bosses");
		if(getBosses && PlayerPrefs.GetInt("bossDead")==0){
			getBosses.SendMessage("setBoss", biome, SendMessageOptions.DontRequireReceiver);
		}
		PlayerPrefs.SetInt("lastSeed", -1);
	}
}
