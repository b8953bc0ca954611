/*
 * Turns off this object's music source when musicOption is positive.
 */
using UnityEngine;

public class shopMusic : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start (){
		int getOption = PlayerPrefs.GetInt("musicOption");
		if(getOption>0){
		GetComponent<AudioSource>().enabled=false;
		}
	}
}
