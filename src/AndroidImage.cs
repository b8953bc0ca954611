using UnityEngine;
using UnityEngine.UI;

public class AndroidImage : MonoBehaviour {
	public Sprite sprite;
	// Use this for initialization
	public virtual void  Start (){
	// Replaces the Image sprite at start; needs an Image component.
	GetComponent<Image>().sprite = sprite;
	}
}
