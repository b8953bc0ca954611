/*
 * After getAmount or getString sets the text, the popup rises travelSpeed units per second, grows
 * its font by sizeSpeed points per second and loses fadeSpeed alpha per second, then destroys
 * itself once alpha reaches 0. Until then Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class uiXpPopup : MonoBehaviour
{
	public float travelSpeed = 150f;
	public float sizeSpeed = 60f;
	public float fadeSpeed = 1.5f;
	private Text txt;
	private RectTransform rect;
	private float counter;
	private float growth;
	private bool canUse;
	
	public virtual void  Start()
	{
		txt = this.GetComponent<Text>();
		rect = this.GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0, 0, 0);
	}
	
	public virtual void  Update()
	{
		if (!canUse)
		{
			return;
		}
		float desiredPos;
		desiredPos = rect.localPosition.y + Time.deltaTime * travelSpeed;
		Vector3 pos = rect.localPosition;
		pos.y = desiredPos;
		rect.localPosition = pos;
		// The font size is whole, so the fraction of each frame's growth is carried to the next;
		// at high frame rates the text still grows.
		growth += Time.deltaTime * sizeSpeed;
		txt.fontSize = (int)(txt.fontSize + growth);
		growth -= (int)growth;
		float desiredFade;
		desiredFade = txt.color.a - Time.deltaTime * fadeSpeed;
		Color color = txt.color;
		color.a = desiredFade;
		txt.color = color;
		counter += Time.deltaTime;
		// From full alpha with the default fadeSpeed of 1.5, this takes about 0.67 seconds.
		if (txt.color.a <= 0)
		{
			Destroy(this.gameObject);
		}
	}
	
	public virtual void  getAmount(int amount)
	{
		// Fetches its components itself so it works when called right after instantiation, before
		// Start; an amount of 25 shows +25.
		txt = this.GetComponent<Text>();
		rect = this.GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0, 0, 0);
		txt.text = "+" + amount;
		canUse = true;
	}
	
	public virtual void  getString(string nme)
	{
		txt = this.GetComponent<Text>();
		rect = this.GetComponent<RectTransform>();
		rect.localPosition = new Vector3(0, 0, 0);
		txt.text = nme;
		canUse = true;
	}
}
