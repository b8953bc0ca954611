/*
 * Runs a boss's health, hit feedback and death sequence. startBoss must run first: it creates the
 * health bar under the Canvas and, a second later, enables canHurt, which gotHit needs before any
 * damage lands. Each accepted hit flashes the models in bossModels with enemyHit and updates the
 * bar. It then starts either a brief invulnerability or, at zero health, the death coroutine. That
 * coroutine records progress in PlayerPrefs, notifies other objects by message, grants 50
 * experience and destroys the boss.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class bossModel{
	public GameObject obj;
	public Material mat;
}

public class bossManager : MonoBehaviour {
	public int health = 50;
	private GameObject target;
	public AudioClip hurtSound;
	public AudioClip deathSound;
	public GameObject deathParticle;
	private bool canHurt;
	public RectTransform barObj;
	RectTransform bossBar;
	public Material enemyHit;
	bool scaleDown;
	float goTime;
	Vector3 origScale;
	public bossModel[] bossModels;
	public GameObject xpPopup;
	
	// Use this for initialization
	public virtual void  Start (){
		target = GameObject.Find("Player");

		int currentLevel = PlayerPrefs.GetInt("currentLevel");
		// Health scales with the stored level and the player level. At currentLevel 3 the buff is
		// 0.5, and at playerLevel 25 the bonus is 15, so 50 base health becomes 50*0.5+15 = 40.
		float buffBy = (0.1f*currentLevel) + 0.2f;
		
		int pLvl = PlayerPrefs.GetInt("playerLevel");
		pLvl-=10;
		// Player levels at or below 10 add nothing, and the bonus stops at 40.
		pLvl = Mathf.FloorToInt(Mathf.Clamp(pLvl, 0, 40));
		float newHealth = health*1*buffBy + pLvl;
		health = Mathf.FloorToInt(newHealth);
		Debug.Log("Boss Total Health: "+health);
		origScale = transform.localScale;
	}

	public virtual void  Update (){
		if(scaleDown){
			goTime+=Time.deltaTime*2;
			transform.localScale = Vector3.Lerp(origScale, Vector3.zero, goTime);
		}
	}

	public virtual void  gotHit ( int amount  ){
		if(canHurt){
		// Cleared at once so further hits are ignored until resetHurt re-enables it 0.15 seconds
		// later. After the killing hit it stays false.
		canHurt=false;
		health-=amount;
		StartCoroutine(hitAnimation());
		BroadcastMessage("updateHealth", health, SendMessageOptions.DontRequireReceiver);
		// Children are told the raw value, which can be negative, before it is clamped at zero for
		// the bar.
		if(health<0)health=0;
		if(bossBar)bossBar.transform.SendMessage("updateHealth", health);
		if(health<=0){
		StartCoroutine(doDeath());
		}else{
		StartCoroutine(resetHurt());
		GetComponent<AudioSource>().PlayOneShot(hurtSound);
		target.BroadcastMessage("doCameraShake", 0.5f, SendMessageOptions.DontRequireReceiver);
		target.BroadcastMessage("breakHammer", SendMessageOptions.DontRequireReceiver);
		}
		}
	}

	public virtual IEnumerator  hitAnimation (){
		int i;
		for (i = 0; i < bossModels.Length; i++) {
			bossModels[i].obj.GetComponent<Renderer>().material = enemyHit;
		}
		yield return new WaitForSeconds(0.15f);
		for (i = 0; i < bossModels.Length; i++) {
			bossModels[i].obj.GetComponent<Renderer>().material = bossModels[i].mat;
		}
	}

	public virtual IEnumerator  resetHurt (){
		canHurt=false;
		yield return new WaitForSeconds(0.15f);
		canHurt=true;
	}

	public virtual IEnumerator  doDeath (){
		// Setting bossDead makes bossWallManager skip setBoss when this room next starts.
		PlayerPrefs.SetInt("bossDead", 1);
		transform.parent.BroadcastMessage("beatBoss", SendMessageOptions.DontRequireReceiver);
		this.target.BroadcastMessage("doCameraShake", 2.0f, SendMessageOptions.DontRequireReceiver);
		GetComponent<AudioSource>().PlayOneShot(deathSound);
		yield return new WaitForSeconds(0.75f);
		scaleDown=true;
		yield return new WaitForSeconds(0.25f);
		if(deathParticle)Instantiate(deathParticle, transform.position, Quaternion.Euler(-90,0,0));
		yield return new WaitForSeconds(1);
		GameObject getObjs = GameObject.Find("Objects");
		getObjs.BroadcastMessage("beatBoss",  SendMessageOptions.DontRequireReceiver);
		GameObject getUI = GameObject.Find("uiManager");
		getUI.SendMessage("addExperience", 50, SendMessageOptions.DontRequireReceiver);
		PlayerPrefs.SetInt("defeatedBoss", 1);


			GameObject getCanvas = GameObject.Find("Canvas");
			RectTransform getCanvasRect = getCanvas.GetComponent<RectTransform>();
			GameObject getPopup = (GameObject)Instantiate(xpPopup, xpPopup.transform.position, Quaternion.Euler(0,0,0));
			RectTransform getRect = getPopup.GetComponent<RectTransform>();
			getRect.SetParent(getCanvasRect, false);
			getPopup.SendMessage("getAmount", 50);


		// depth keeps the deepest level reached, so it only ever grows.
		if(PlayerPrefs.GetInt("currentLevel")+1 > PlayerPrefs.GetInt("depth")){
		PlayerPrefs.SetInt("depth", PlayerPrefs.GetInt("currentLevel")+1);
		}
		GameObject getAch = GameObject.Find("AndroidLeaderboard");
		if(getAch)getAch.SendMessage("submitAchievement", "beataboss");
		GameObject getBoard = GameObject.Find("AndroidLeaderboard");
		if(getBoard){
			getBoard.SendMessage("submitEvent", "beatBoss", SendMessageOptions.DontRequireReceiver);
		}
		yield return null;
		Destroy(gameObject);
	}

	public virtual IEnumerator  startBoss (){
		BroadcastMessage("totalHealth", health, SendMessageOptions.DontRequireReceiver);
		RectTransform getBar  =  (RectTransform)Instantiate(barObj, barObj.transform.position, Quaternion.Euler(0,0,0));
		bossBar = getBar.GetComponent<RectTransform>();
		GameObject getCanvas = GameObject.Find("Canvas");
		bossBar.SetParent(getCanvas.GetComponent<RectTransform>(), false);
		bossBar.transform.SendMessage("setupBar", health);
		yield return new WaitForSeconds(1);
		canHurt = true;
	}
}
