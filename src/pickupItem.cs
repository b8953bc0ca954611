using UnityEngine;
using System.Collections;

/// <summary>
/// An item the Player picks up by touching it. A coin, key, experience or health item hands its
/// type to uiManager.addItem; a crystal counts toward the crystals that open the exit.
/// </summary>
public class pickupItem : MonoBehaviour {

	public string type; //"coin", "key", "experience", "health" or "crystal"

	private int crystalNum;
	private bool taken;

	// a crystal registers with the HUD once it appears in the maze
	IEnumerator Start () {
		if(type == "crystal") {
			// One frame lets the maze place its exit and forced loot, which hide some crystals
			// again; a hidden crystal stops here and is never counted.
			yield return null;
			GameObject getUI = GameObject.Find("uiManager");
			if(getUI) {
				getUI.SendMessage("addTotalCrystal");
			}
			GameObject getManager = GameObject.Find("mazeManager");
			if(getManager) {
				crystalNum = getManager.GetComponent<mazeManager>().getCrystalId();
				// A value of 2 marks a crystal found before on this level (the same level
				// continued). It counts without the counter and is gone, a frame later so that
				// every crystal is registered before the exit check.
				if(PlayerPrefs.GetInt("crystalId" + crystalNum) == 2) {
					taken = true;
					yield return null;
					if(getUI) {
						getUI.SendMessage("gotCrystalnoUI");
					}
					Destroy(gameObject);
				}
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player" && !taken) {
			taken = true;
			// the shop's and the menu's coins have no uiManager to reach
			GameObject getUI = GameObject.Find("uiManager");
			if(type == "crystal") {
				PlayerPrefs.SetInt("crystalId" + crystalNum, 2);
				PlayerPrefs.SetInt("crystalsFound", PlayerPrefs.GetInt("crystalsFound") + 1);
				if(getUI) {
					getUI.SendMessage("gotCrystal");
				}
			} else if(getUI) {
				getUI.SendMessage("addItem", type);
			}
			Destroy(gameObject);
		}
	}
}
