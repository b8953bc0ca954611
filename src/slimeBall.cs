/*
 * Moves a slime blob from where it spawned to a target point over half a second while it grows
 * from 0.1 to full scale. It then leaves a splat and a particle effect at the target and destroys
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class slimeBall : MonoBehaviour
{
	public GameObject splat;
	public GameObject splatParticle;
	private Vector3 targetPos = Vector3.zero;
	private Vector3 startPos;
	private float goTime = 0;
	
	// Use this for initialization
	public virtual void Start ()
	{
		startPos = transform.position;
		transform.localScale = Vector3.one * 0.1f;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// The blob stays still until getTargetPos is called. A target of exactly Vector3.zero
		// counts as unset.
		if (targetPos != Vector3.zero)
		{
			goTime += Time.deltaTime * 2;
			transform.position = Vector3.Lerp(startPos, targetPos, goTime);
			transform.localScale = Vector3.Lerp(Vector3.one * 0.1f, Vector3.one, goTime);
			if (goTime >= 1)
			{
				spawnSplat();	
			}
		}
	}
	
	public virtual void getTargetPos(Vector3 other)
	{
		targetPos = other;
	}
	
	public virtual void spawnSplat()
	{
		Instantiate(splat, targetPos, Quaternion.Euler(0, 0, 0));
		Instantiate(splatParticle, targetPos, Quaternion.Euler(0, 0, 0));
		Destroy(gameObject);
	}
}
