/*
 * Animates an Image over 1/speed seconds: alpha goes from 1 to 0, position moves from its start to
 * endPos unless lockX, and size scales by endScale. turnOn restarts the cycle and keeps it looping
 * while inUse; turnOff lets the running cycle finish and stay faded out. goTime starts at 1, so
 * the image stays invisible until turnOn.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class uiMoveFade : MonoBehaviour
{
	public Vector2 endPos;
	public float speed = 1f;
	public float endScale = 1f;
	public bool lockX;
	private Vector2 startPos;
	private float goTime = 1f;
	private Image img;
	private RectTransform rect;
	private float startScaleX;
	private float startScaleY;
	private bool inUse;
	
	public virtual void  Start()
	{
		img = this.GetComponent<Image>();
		rect = this.GetComponent<RectTransform>();
		startPos = rect.localPosition;
		startScaleX = rect.sizeDelta.x;
		startScaleY = rect.sizeDelta.y;
	}
	
	public virtual void  Update()
	{
		goTime += Time.deltaTime * speed;
		float desiredFade = Mathf.Lerp(1, 0, goTime);
		Color color = img.color;
		color.a = desiredFade;
		img.color = color;
		if (!lockX)
		{
			rect.localPosition = Vector2.Lerp(startPos, endPos, goTime);
		}
		rect.sizeDelta = Vector2.Lerp(new Vector2(startScaleX, startScaleY), new Vector2(startScaleX * endScale, startScaleY * endScale), goTime);
		if (goTime >= 1f && inUse)
		{
			doMove();
		}
	}
	
	public virtual void  doMove()
	{
		goTime = 0;
	}
	
	public virtual void  turnOn()
	{
		inUse = true;
		goTime = 0;
	}
	
	public virtual void  turnOff()
	{
		inUse = false;
	}
}
