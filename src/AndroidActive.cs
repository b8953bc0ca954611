using UnityEngine;

public class AndroidActive : MonoBehaviour {

	public bool onlyForAndroid;
	
	// Use this for initialization
	public virtual void  Start (){
		// Deactivates the object unless the onlyForAndroid flag is set.
		if(!onlyForAndroid)
		gameObject.SetActive(false);
	}
}
