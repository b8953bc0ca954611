using UnityEngine;

[System.Serializable]
public class snowSpin : MonoBehaviour
{
	public Vector3 spin;

	// Update is called once per frame
	public virtual void Update ()
	{
		transform.localEulerAngles = transform.localEulerAngles + spin * Time.deltaTime;
	}
}
