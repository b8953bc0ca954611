using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class textColor : MonoBehaviour
{
	// Inspector
	public Color[] textColors;
	public float speed = 8;

	// Private
	private int curColor;
	private float goTime;

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		// lerp to cur color 
		goTime += Time.deltaTime * speed;
		// goTime grows to 1 within 1/speed seconds, about 0.125 s at speed 8, so each color is
		// reached before moving on.
		GetComponent<Text>().color = Vector4.Lerp(GetComponent<Text>().color, textColors[curColor], goTime);

		// go to next color when lerped up
		if (goTime >= 1f)
		{
			goTime = 0;
			curColor++;

			// Wraps to the first color; textColors must not be empty.
			if (curColor >= textColors.Length)
			{
				curColor = 0;
			}
		}
	}
}
