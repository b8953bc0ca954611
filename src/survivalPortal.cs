/*
 * Moves the player between the map and the survival room through pipes. An entry pipe announces
 * its position to the survival room and registers with the banner. The exit pipe stores that
 * position and the player's direction, and sends the player back there. Using a pipe plays a sound
 * and starts sinking the shop keeper.
 */
using UnityEngine;
using System.Collections;

public class survivalPortal : MonoBehaviour {
	public bool exitPipe;
	public bool forSurvival;
	public AudioClip pipeSound;
	public Transform shopKeeper;
	private bool used;
	private Vector2 exitPos;
	private int targetDir;
	private GameObject banner;
	private bool usingUI;
	private float keeperPos;
	private float goTime;
	private bool flushKeeper;

	void Start () {
		if (!exitPipe) {
			GameObject.Find("survivalRoom").BroadcastMessage("getExitPosition", new Vector2(transform.position.x, transform.position.z), SendMessageOptions.DontRequireReceiver);
			banner = GameObject.Find("Canvas/survivalBanner");
			banner.SendMessage("getSurvivalTarget", gameObject);
		}
		keeperPos = shopKeeper.position.y;
	}

	void Update() {
		if (flushKeeper) {
			goTime += Time.deltaTime;
			// Lerp runs from the current height with t equal to goTime, so the keeper eases down
			// and reaches 2 units below its start once goTime reaches 1.
			float getLerp = Mathf.Lerp(shopKeeper.position.y, keeperPos - 2f, goTime);
			Vector3 keepPos = shopKeeper.position;
			keepPos.y = getLerp;
			shopKeeper.position = keepPos;
		}
	}

	public void callEvent() {
		// usingUI blocks reopening the banner until closedPanel clears it 0.25 seconds later.
		if (!usingUI) {
			if (banner) {
				banner.SendMessage("openPanel");
				usingUI = true;
			}
		}
	}

	IEnumerator closedPanel() {
		yield return new WaitForSeconds(0.25f);
		usingUI = false;
	}

	IEnumerator usePortal() {
		if (!used) {
			flushKeeper = true;
			GetComponent<AudioSource>().PlayOneShot(pipeSound);
			GameObject target = GameObject.Find("Player");
			if (target) {
				used = true;
				if (exitPipe) {
					target.SendMessage("moveToPosition", new Vector3(exitPos.x, exitPos.y, targetDir), SendMessageOptions.DontRequireReceiver);
				} else {
					target.SendMessage("moveToPosition", new Vector3(-200, 0, 4), SendMessageOptions.DontRequireReceiver);
					Color squareColor = new Vector4(0f, 0.6f, 0.4f, 1f);
					transform.parent.transform.BroadcastMessage("activateMapSquare", squareColor, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// An entry pipe is destroyed 1.5 seconds after any use attempt, even when no Player was
		// found.
		if (!exitPipe) {
			yield return new WaitForSeconds(1.5f);
			Destroy(gameObject);
		}
	}

	public void getExitPosition(Vector2 pos) {
		if (exitPipe) {
			Debug.Log("获得出口位置");
			exitPos = new Vector2(pos.x, pos.y);
		}
	}

	public void getPlayerDir(int dir) {
		if (exitPipe) {
			Debug.Log("获得出口方向");
			// Directions above 4 wrap back by four, so 6 becomes 2.
			if (dir > 4) {
				dir -= 4;
			}
			targetDir = dir;
		}
	}
}
