using UnityEngine;

[System.Serializable]
public class textPopup : MonoBehaviour
{
	// Private
	private TextMesh txt;

	// Code that runs when the object starts
	public virtual void Start ()
	{
		txt = GetComponent<TextMesh>();
		// Faces the same way as the player so the popup reads correctly.
		transform.eulerAngles = GameObject.Find("Player").transform.eulerAngles;
	}

	// Code that runs every frame loop
	public virtual void Update ()
	{
		Vector3 pos = transform.position;
		// Rises about 0.67 units per second.
		pos.y = transform.position.y + Time.deltaTime / 1.5f;
		transform.position = pos;

		Color popupColor = txt.color;
		// Fades at 1.5 alpha per second, so from full opacity it lasts about 0.67 s before being
		// destroyed.
		popupColor.a = txt.color.a - Time.deltaTime * 1.5f;
		txt.color = popupColor;

		if (txt.color.a <= 0)
		{
			Destroy(this.gameObject);
		}
	}

	// Custom functions
	public virtual void getAmount (int amount)
	{
		GetComponent<TextMesh>().text = "+" + amount;
	}
}
