/*
 * Chooses the control scheme at startup from dpadOption: a positive value destroys playerControls
 * and enables the d-pad script and its UI; otherwise the d-pad script is destroyed. showDpad and
 * hideDpad toggle the UI later.
 */
using UnityEngine;

public class dpadManager : MonoBehaviour {

	public playerControls pControls;
	public dpadControls dControls;
	
	public GameObject dpadUI;
	
	void Start () 
	{
		int dpadInt = PlayerPrefs.GetInt("dpadOption");
		
		if(dpadInt > 0)
		{
			Destroy(pControls);
			dControls.enabled = true;
			
			dpadUI.SetActive(true);
		} else
		{
			Destroy(dControls);
		}
	}
	
	void showDpad()
	{
		int dpadInt = PlayerPrefs.GetInt("dpadOption");
		
		if(dpadInt > 0)
		{
			dpadUI.SetActive(true);
		}
	}
	
	void hideDpad()
	{
		dpadUI.SetActive(false);
	}
}
