/*
 * Animates a boss health bar. setupBar grows its width from zero to 384, and updateHealth eases it
 * from the previous width to the new one. Once the width reaches zero, the bar is removed after a
 * short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class bossBar : MonoBehaviour {

	public RectTransform bar;

	int totalHealth;
	int currentHealth;

	float oldPos;
	float newPos;
	float scale;
	float goTime;

    bool canUpdate = true;
	float fillSpeed = 0.5f;
	private float yPos = -525;

	public virtual void  Start (){
		int checkDp = PlayerPrefs.GetInt("dpadOption");
   		// A positive dpadOption moves the bar up from -525 to 350.
   		if(checkDp>0){
            yPos = 350;
      	}
	}

	public virtual void  Update (){
		if(canUpdate){
			goTime+=Time.deltaTime*fillSpeed;
			float width = Mathf.Lerp(oldPos, newPos, goTime);
			bar.sizeDelta = new Vector2(width, bar.sizeDelta.y);
			GetComponent<RectTransform>().localPosition = new Vector2(0, yPos);
			GetComponent<Image>().enabled = true;
			if(newPos==0){
				if(goTime>=1){
					StartCoroutine(doDestroy());
				}
			}
		}
	}

	public virtual IEnumerator  setupBar ( int amount  ){
		totalHealth=amount;
		currentHealth=totalHealth;
		// Width units per health point. A 50-health boss gives 7.68 per point, so full health
		// spans 384.
		scale=384f/totalHealth;
		newPos = currentHealth*scale;
		oldPos=0;
		goTime=0;
		yield return new WaitForSeconds(2);
		fillSpeed=2;
	}

	public virtual void  updateHealth ( int amount  ){
		currentHealth=amount;
		oldPos = newPos;
		newPos = currentHealth*scale;
		goTime=0;
	}

	public virtual IEnumerator  doDestroy (){
		canUpdate=false;
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
}
