/*
 * Sends gotHit to the player on trigger entry and, unless alwaysCollide is set, disables its own
 * collider so it hits only once.
 */
using UnityEngine;

public class spikeHit : MonoBehaviour {
	public bool alwaysCollide;
	
	public void OnTriggerEnter (Collider other){ 
	
		if (other.tag == "Player"){
		
			other.SendMessage("gotHit", SendMessageOptions.DontRequireReceiver);
			
			if (!alwaysCollide){
				GetComponent<Collider>().enabled = false;
			}
		}
	}

}
