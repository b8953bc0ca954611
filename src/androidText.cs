using UnityEngine;
using UnityEngine.UI;

public class androidText : MonoBehaviour {
	public string txt  = "+100";
	// Use this for initialization
	public virtual void  Start (){
			// Overwrites the Text component with txt at start.
			GetComponent<Text>().text = txt;
	}
}
