/*
 * Starts the boss fight when the player enters while PlayerPrefs bossDead reads 0 (also true when
 * unset): it tells the boss, each start object and the music manager, then destroys itself so it
 * fires once.
 */
using UnityEngine;

public class startTrigger : MonoBehaviour {
	public GameObject[] startObjs; 
	public GameObject boss;

	public void OnTriggerEnter (Collider other){ 
	
		if (other.tag == "Player" && PlayerPrefs.GetInt("bossDead") == 0){
		
			boss.BroadcastMessage("startBoss", SendMessageOptions.DontRequireReceiver);
			
			for (int i = 0; i < startObjs.Length; i++){
				startObjs[i].SendMessage("doStart", SendMessageOptions.DontRequireReceiver);
			}
			
			GameObject manager = GameObject.Find("musicManager");
		
			if (manager){
				manager.BroadcastMessage("startBossSong", SendMessageOptions.DontRequireReceiver);
			}
			
			Destroy(gameObject);
		}
	}

}
