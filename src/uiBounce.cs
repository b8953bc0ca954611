/*
 * Each doBounce call drops the element bounceLength units below its start height and moves it back
 * over a sixteenth of a second; goTime starts at 1, so it rests in place.
 */
using UnityEngine;

[System.Serializable]
public class uiBounce : MonoBehaviour
{
	public float bounceLength = 10f;
	private float goTime = 1f;
	private float origPos;
	
	public virtual void  Start()
	{
		origPos = this.GetComponent<RectTransform>().localPosition.y;
	}
	
	public virtual void  Update()
	{
		goTime += Time.deltaTime * 16;
		float desiredPos;
		desiredPos = Mathf.Lerp(origPos - bounceLength, origPos, goTime);
		Vector3 pos = this.GetComponent<RectTransform>().localPosition;
		pos.y = desiredPos;
		this.GetComponent<RectTransform>().localPosition = pos;
	}
	
	public virtual void  doBounce()
	{
		goTime = 0;
	}
}
