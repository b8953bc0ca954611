/*
 * Fades a UI Text in and, after a delay, out again one time. Start sets alpha to 0 (or 1 when
 * useFade is off) and moves the text to y = dpadPos when "dpadOption" is positive. Update raises
 * alpha by deltaTime × speed until it reaches 1, then setFadeOut waits `delay` seconds and sets
 * fadeOut, and Update lowers alpha to 0. With speed 1, the text is visible for about 3.5 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class textFade : MonoBehaviour
{
	// Inspector
	public float speed = 1;
	public float delay = 1.5f;
	public bool dpadAffected;
	public float dpadPos = 450;
	public bool useFade = true;
	
	// Private
	private Text txt;
	private bool fadeIn;
	private bool fadeOut;
	private float counter = 0;

	// Code that runs when the object starts
	public virtual void Start ()
	{
		txt = GetComponent<Text>();

		if (useFade)
		{
			Color startColor = txt.color;
			startColor.a = 0;
			txt.color = startColor;
		}
		else
		{
			Color startColor = txt.color;
			startColor.a = 1;
			txt.color = startColor;
		}
		
		fadeIn = true;

		if (dpadAffected)
		{
			if (PlayerPrefs.GetInt("dpadOption") > 0)
			{
				Vector3 pos = GetComponent<RectTransform>().localPosition;
				pos.y = dpadPos;
				GetComponent<RectTransform>().localPosition = pos;
			}
		}
	}

	// Code that runs every frame loop
	public virtual void Update ()
	{
		if (useFade)
		{
			if (fadeIn)
			{
				Color fadeColor = txt.color;
				fadeColor.a = txt.color.a + Time.deltaTime * speed;
				txt.color = fadeColor;

				if (txt.color.a >= 1)
				{
					// fadeIn is cleared before the coroutine starts, so it starts only once.
					fadeIn = false;
					StartCoroutine(setFadeOut());
				}
			}
			
			if (fadeOut)
			{
				Color fadeColor = txt.color;
				fadeColor.a = txt.color.a - Time.deltaTime * speed;
				txt.color = fadeColor;

				if (txt.color.a <= 0)
				{
					fadeOut = false;
				}
			}
		}
	}

	// Custom functions
	public virtual IEnumerator setFadeOut ()
	{
		yield return new WaitForSeconds(delay);
		fadeOut = true;
	}
}
