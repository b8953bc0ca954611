/*
 * Grants a once-per-day reward of 100 coins when the cat is pressed. Start turns today's date into
 * a yyyyMMdd integer and compares it with the stored "dailyTime". The reward is available only
 * when that date is later and "firstTimePlaying" is above zero; the particle then shows the dollar
 * texture. catPressed claims the reward or plays the refusal sound.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class catManager : MonoBehaviour {
	public Transform cat;
	public ParticleSystemRenderer zParticle;
	public Texture dollarSign;
	public Texture zSign;
	public GameObject coin;
	public AudioClip coinSound;
	public AudioClip dontTouch;
	private bool canUse;
	private int timeInt;
	public virtual void Start() {
		var firstTime = PlayerPrefs.GetInt("firstTimePlaying");
		if (firstTime > 0) {
			Debug.Log("Checking date");
			var time = DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			
			// An eight-digit yyyyMMdd number grows with each later day, so a plain integer
			// comparison orders the dates.
			timeInt = UnityBuiltins.parseInt(time);
			var oldTime = PlayerPrefs.GetInt("dailyTime");
			if (timeInt > oldTime) {
				canUse = true;
			} else {
				canUse = false;
			}
			if (canUse) {
				zParticle.material.mainTexture = dollarSign;
			}
		} else {
			canUse = false;
		}
	}
	
	public virtual void catPressed() {
		if (canUse) {
			
			// Saving today's value makes the check in Start fail until a later day, even after a
			// restart.
			PlayerPrefs.SetInt("dailyTime", timeInt);
			
			canUse = false;
			PlayerPrefs.SetInt("coins", (PlayerPrefs.GetInt("coins") + 100));
			doParticle();
		} else {
			GetComponent<AudioSource>().PlayOneShot(dontTouch);
		}
	}
	
	public virtual void doParticle() {
		GetComponent<AudioSource>().PlayOneShot(coinSound);
		// Switching back to the z texture signals that today's reward has been taken.
		zParticle.material.mainTexture = zSign;
		// Spawns 25 coins at the cat, each pushed upward with a random sideways spread and spin.
		for (var i = 0; i < 25; i++) {
			var newCoin = (GameObject)Instantiate(coin, cat.position, transform.rotation);
			newCoin.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(100, 200), UnityEngine.Random.Range(-50, 50));
			newCoin.GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-50, 50), 0, UnityEngine.Random.Range(-100, 100));
		}
	}
}
