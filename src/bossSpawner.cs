/*
 * Fades the level title in over about a second, holds it for a second, then fades it out. It shows
 * the beat-boss text for 2.5 seconds, starting two seconds after beatBoss, and activates the boss
 * chosen by setBoss.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class bossClass{
	public string name;
	public GameObject obj;
}

public class bossSpawner : MonoBehaviour {
	public bossClass[] bosses;
	public UnityEngine.UI.Text levelText;
	public UnityEngine.UI.Text beatBossText;
	/// <summary>
	/// The fade-in starts on the first frame this object updates.
	/// </summary>
	bool fadeIn = true;
	bool fadeOut;
	
	// Use this for initialization
	public virtual void  Start (){
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if(fadeIn){
			levelText.color = new Color(levelText.color.r, levelText.color.g, levelText.color.b,
			                           levelText.color.a + Time.deltaTime);
			if(levelText.color.a>=1){
				fadeIn=false;
				StartCoroutine(setFadeOut());
			}
		}

		if(fadeOut){
			levelText.color = new Color(levelText.color.r, levelText.color.g, levelText.color.b,
			                           levelText.color.a - Time.deltaTime);
			if(levelText.color.a<=0){
				fadeOut=false;
			}
		}
	}

	public virtual IEnumerator  setFadeOut (){
		yield return new WaitForSeconds(1);
		fadeOut=true;
	}

	public virtual IEnumerator  beatBoss (){
		yield return new WaitForSeconds(2);
		beatBossText.enabled=true;
		yield return new WaitForSeconds(2.5f);
		beatBossText.enabled=false;
	}

	public virtual void  setBoss ( int type  ){
		Debug.Log("boss set");
		// type is the biome index sent by bossWallManager, so bosses must be ordered by biome id.
		bosses[type].obj.SetActive(true);
	}
}
