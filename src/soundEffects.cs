/*
 * Turns off this object's audio source when soundsOption is positive, and logs an error if the
 * object has no audio source.
 */
using UnityEngine;

public class soundEffects : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start (){
		int getOption = PlayerPrefs.GetInt("soundsOption");
		AudioSource audioCheck = GetComponent<AudioSource>();
		if(audioCheck){
		if(getOption>0){
		GetComponent<AudioSource>().enabled=false;
		}
		}else{
			Debug.LogError("No Audiosource is attached to this object. Remove soundEffects script from this object!", gameObject);
		}
	}
}
