/*
 * Counts seconds spent in the level into the dungeonTime preference. When callEvent runs, it stops
 * counting, saves UI content, starts the player exit and fade, and clears per-object keys. After
 * one second it resets lastSeed and bossDead and loads the experience scene.
 */
using UnityEngine;
using System.Collections;

public class exitManager : MonoBehaviour {

	private bool setMap;  //we need to reveal the map
	private float counter;  //timer reg
	private bool countTime = true;  //are we counting seconds?

	void Start () {
	
	}

	//seconds played
	void Update () {
		if (countTime) {
			counter += Time.deltaTime;
			// Each time a whole second builds up, dungeonTime grows by one and counter restarts at
			// zero.
			if(counter >= 1) {
				float getTime = PlayerPrefs.GetFloat("dungeonTime");
				PlayerPrefs.SetFloat("dungeonTime", getTime + 1);
				counter = 0;
			}
		}
	}

	//respond to touch event and exit level
	public IEnumerator callEvent (  ){
		GameObject getUI = GameObject.Find("uiManager");
		if(getUI){
			getUI.SendMessage("saveContent",SendMessageOptions.DontRequireReceiver);
		}
		countTime = false;
		GameObject getPlayer = GameObject.Find("Player");
		getPlayer.SendMessage("doExit");
		GameObject getFader = GameObject.Find("Canvas");
		getFader.BroadcastMessage("endLevelFade");
		// Deletes keys with suffixes 1 to 99, such as chestId1 through chestId99, for all four
		// kinds.
		int i = 1; while(i<100){
			PlayerPrefs.DeleteKey("chestId" +"" +  i );
			PlayerPrefs.DeleteKey("crystalId" +"" +  i );
			PlayerPrefs.DeleteKey("enemyId" +"" +  i );
			PlayerPrefs.DeleteKey("soldierId" +"" +  i );
            i++;
		}
		GameObject getBoard = GameObject.Find("AndroidLeaderboard");
		if(getBoard){
			getBoard.SendMessage("submitEvent","exitLevel",SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(1);
		PlayerPrefs.SetInt("lastSeed", 0);
		PlayerPrefs.SetInt("bossDead", 0);
		Application.LoadLevel("experience");
	}

	public void unlockMap (  ){
		if (!setMap) {
			// setMap lets the green map-square message reach the great-grandparent only on the
			// first call.
			setMap = true;
			if(transform.parent.transform.parent.transform.parent.transform){
				transform.parent.transform.parent.transform.parent.transform.SendMessage("activateMapSquare",Color.green,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
