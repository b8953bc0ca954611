/*
 * Respawns a chest at the original chest's position and rotation timeForSpawn seconds after
 * chestOpened is called. The new chest is handed this spawner's object, and the old chest is
 * destroyed a frame later. Beating the boss removes the spawner.
 */
using UnityEngine;
using System.Collections;

public class chestSpawner : MonoBehaviour {

	/// <summary>
	/// target must be set before Start, which captures its pose.
	/// </summary>
	public GameObject target;
	public GameObject spawnObj;
	public float timeForSpawn = 10;

	Vector3 setRot;
	Vector3 setPos;
	float counter;
	bool openedChest;

	public virtual void  Start (){
		setRot = target.transform.eulerAngles;
		setPos = target.transform.position;
	}

	public virtual void  Update (){
		if(openedChest){
			counter+=Time.deltaTime;
			if(counter>timeForSpawn){
			counter=0;
			StartCoroutine(spawnNewChest());
			}
		}
	}

	public virtual void  chestOpened (){
		openedChest=true;
		counter=0;
	}

	public virtual IEnumerator  spawnNewChest (){
		openedChest=false;
		GameObject getChest = (GameObject)Instantiate(spawnObj, setPos, Quaternion.Euler(setRot));
		getChest.BroadcastMessage("getBossSpawner", gameObject, SendMessageOptions.DontRequireReceiver);
		yield return null;
		Destroy(target);
		target=getChest;
	}

	public virtual void  beatBoss (){
		Destroy(gameObject);
	}
}
