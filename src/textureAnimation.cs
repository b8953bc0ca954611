/*
 * Loops an Image's sprite through anim at frameRate frames per second, starting from a random
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class textureAnimation : MonoBehaviour
{
	// Inspector
	public Sprite[] anim;
	public float frameRate = 8; // updates per second
	
	// Private
	private int i;
	private float counter;

	// Use this for initialization
	public virtual void Start ()
	{
		int startFrame = Random.Range(0, anim.Length);
		i = startFrame;
		counter = startFrame;
	}
	
	// update sprite
	public virtual void Update ()
	{
		counter += Time.deltaTime * frameRate;
		// counter counts elapsed frames, so sprite i is shown once it passes i.
		if (counter > i)
		{
			GetComponent<Image>().sprite = anim[i];
			i++;
		}
		
		// Both counters are reset so the loop starts again at frame 0.
		if (i >= anim.Length)
		{
			counter = 0;
			i = 0;
		}
	}
}
