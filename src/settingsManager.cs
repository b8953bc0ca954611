using UnityEngine;

[System.Serializable]
public class settingsManager : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}
}
