using UnityEngine;
using System.Collections;

/// <summary>
/// The level-up chest of the results screen: it shows itself, then hands the screen on to the
/// shop through experienceManager.goToShop.
/// </summary>
public class experienceChest : MonoBehaviour {

	public GameObject manager;
	// Long enough for the tally to finish (at most 9 seconds) before the shop loads.
	public float showTime = 10;

	public IEnumerator showChest(){
		// A second level-up on the same screen finds the chest already shown.
		if(gameObject.activeSelf)
			yield break;
		gameObject.SetActive(true);
		yield return new WaitForSeconds(showTime);
		manager.SendMessage("goToShop");
	}
}
