using UnityEngine;

public class bossMapColor : MonoBehaviour {
	public Color color;

	// Use this for initialization
	public virtual void  Start (){
		GetComponent<Renderer>().material.color = color;
	}
}
