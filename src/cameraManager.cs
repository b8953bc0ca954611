/*
 * Moves the camera from its resting spot each frame by a random shake and a sideways slide. The
 * resting spot is captured once in Start, so Start must run before Update applies the offsets.
 * doCameraShake turns shaking on for a set time, and the scrape methods set a slide target that
 * Update eases toward.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class cameraManager : MonoBehaviour
{
	public float shakeIntensity = 1;
	public float shakeSpeed = 35;
	public Vector3 specialPos = Vector3.zero;
	
	private bool isShaking;
	private Vector3 shakePos;
	private Vector3 endShake;
	private float shakeInterval;
	private Vector3 origPos;

	private float scrapeTarget;
	private float scrapePos;
	private float scrapeTime;

	public virtual void Start()
	{
		origPos = transform.localPosition;
	}
	
	public virtual void Update()
	{
		if (isShaking)
		{
			// At a shakeSpeed of 35, the countdown from 1 runs out about every 1/35 second, and
			// each time a new random shake target is picked.
			shakeInterval -= Time.deltaTime * shakeSpeed;
			if (shakeInterval < 0)
			{
				shakeInterval = 1;
				endShake = new Vector3(UnityEngine.Random.Range(-shakeIntensity, shakeIntensity), UnityEngine.Random.Range(-shakeIntensity, shakeIntensity), UnityEngine.Random.Range(-shakeIntensity, shakeIntensity));
			}
			shakePos = Vector3.Lerp(shakePos, endShake, shakeSpeed * Time.deltaTime);	
		}
		else
		{
			shakePos = Vector3.zero;
		}
		transform.localPosition = origPos + shakePos + new Vector3(scrapePos, 0, 0);
		
		scrapeTime += Time.deltaTime * 2;
		// Each scrape call resets scrapeTime to 0, which then grows by 2 per second, so the slide
		// reaches its target after half a second.
		scrapePos = Mathf.Lerp(scrapePos, scrapeTarget, scrapeTime);
	}

	public virtual IEnumerator doCameraShake(float amount)
	{
		isShaking = true;
		// Overlapping calls are not counted, so whichever call finishes first turns shaking off.
		yield return new WaitForSeconds(amount);
		isShaking = false;
	}

	public virtual void scrapeLeft() 
	{
		scrapeTarget = -0.25f;
		scrapeTime = 0;
	}

	public virtual void scrapeRight() 
	{
		scrapeTarget = 0.25f;
		scrapeTime = 0;
	}

	public virtual void cancelScrape() 
	{
		scrapeTarget = 0;
		scrapeTime = 0;
	}
}
