/*
 * Swings a door about its hinge's yaw between its starting angle and 90 degrees less. Opening
 * plays a sound and turns the collider off, and closing plays a sound and turns it on.
 */
using UnityEngine;

public class bossDoor : MonoBehaviour {
	public GameObject doorHinge;
	public AudioClip openSound;
	public AudioClip closeSound;
	public bool exitDoor;
	public bool autoOpen = true;
	bool open;

	float goTime;
	float openPos;
	float closePos;

	public virtual void  Start (){
		closePos = doorHinge.transform.eulerAngles.y;
		openPos = doorHinge.transform.eulerAngles.y - 90;
		if(autoOpen){
		openDoor();
		}
	}

	public virtual void  Update (){
		if(open){
			goTime+=Time.deltaTime;
			// Lerping from the current yaw with a growing goTime makes the door ease in. Once
			// goTime reaches 1, the door sits exactly at the target angle.
			float yaw = Mathf.LerpAngle(doorHinge.transform.eulerAngles.y, openPos, goTime);
			doorHinge.transform.eulerAngles = new Vector3(doorHinge.transform.eulerAngles.x, yaw, doorHinge.transform.eulerAngles.z);
		}else{
			goTime+=Time.deltaTime;
			float yaw = Mathf.LerpAngle(doorHinge.transform.eulerAngles.y, closePos, goTime);
			doorHinge.transform.eulerAngles = new Vector3(doorHinge.transform.eulerAngles.x, yaw, doorHinge.transform.eulerAngles.z);
		}
	}

	public virtual void  openDoor (){
		open=true;
		goTime=0;
		GetComponent<AudioSource>().PlayOneShot(openSound);
		GetComponent<Collider>().enabled=false;
	}

	public virtual void  closeDoor (){
		open=false;
		goTime=0;
		GetComponent<AudioSource>().PlayOneShot(closeSound);
		GetComponent<Collider>().enabled=true;
	}

	public virtual void  doStart (){
		closeDoor();
	}

	/// <summary>
	/// Only the exit door reopens when the boss is beaten.
	/// </summary>
	public virtual void  beatBoss (){
		if(exitDoor){
			openDoor();
		}
	}
}
