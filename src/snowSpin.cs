using UnityEngine;

[System.Serializable]
public class snowSpin : MonoBehaviour
{
	public Vector3 spin;

	// Update is called once per frame
	public virtual void Update ()
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 180 * Time.deltaTime);
	}
}
