/*
 * Shows a panel offering entry for 50 coins. openPanel enables its images and texts and stops the
 * player, while closePanel hides them, resumes the player and tells the stored target the panel
 * closed. getSurvivalTarget must run before accepted, which checks the coin total, spends 50 and
 * sends usePortal to the target.
 */
using UnityEngine;

public class survivalBanner : MonoBehaviour {

	public UnityEngine.UI.Image[] images;
	public UnityEngine.UI.Text[] texts;
	public UnityEngine.UI.Text title;
	public AudioClip blipSound;
	private GameObject target;
	private uiManager uiMan;
	
	void Start () {
		closePanel (false);
		uiMan = GameObject.Find("uiManager").GetComponent<uiManager>();
	}

	public void accepted (  ){
		Debug.Log("clicked accepted"  );
		uiMan = GameObject.Find("uiManager").GetComponent<uiManager>();
		int getCoins = uiMan.getTotalCoins();
		// With 49 coins or fewer only the title text changes, and the panel stays open.
		if(getCoins>=50) {
			closePanel(true);
			StartCoroutine(uiMan.addCoins(-50));
			target.SendMessage("usePortal");
		}else {
			title.text = "金币不足!";
		}
	}

	public void rejected (  ){
		Debug.Log("clicked rejected"  );
		closePanel(true);
	}

	public void getSurvivalTarget ( GameObject other  ){
		target = other;
	}

	public void openPanel (  ){
		doBlipSound();
		title.text = "花费50金币进入";
		for(int i = 0; i < images.Length; i++){
			images[i].enabled = true;
		}
		for(int i = 0; i < texts.Length; i++){
			texts[i].enabled = true;
		}
		GameObject getPlayer = GameObject.Find("Player");
		getPlayer.SendMessage("stopPlayer");
	}

	public void closePanel ( bool playSound  ){
		if(playSound){
			doBlipSound();
		}
		for(int i = 0; i < images.Length; i++){
			images[i].enabled = false;
		}
		for(int i = 0; i < texts.Length; i++){
			texts[i].enabled = false;
		}
		GameObject getPlayer = GameObject.Find("Player");
		getPlayer.SendMessage("resumePlayer");
		// target is null until getSurvivalTarget runs, so the closedPanel message is skipped then.
		if(target){
			target.SendMessage("closedPanel");
		}
	}

	public void doBlipSound (  ){
		GetComponent<AudioSource>().PlayOneShot(blipSound);
	}
}
