/*
 * When the player enters, waits delay seconds and then starts, stops or brackets a hint by
 * messaging manager. With starts only, the hint starts and the trigger is removed if
 * eraseAfterUse; with starts and ends, the hint lasts until the player leaves; with ends only,
 * entering stops the current hint. Triggers marked dpadAffected delete themselves when dpadOption
 * is above 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class tutorialTrigger : MonoBehaviour
{
	public bool starts;
	public bool ends;
	public float delay;
	public string triggerType;
	public GameObject manager;
	public bool eraseAfterUse = true;
	public GameObject secondaryObj;
	public string secondaryMessage;
	public bool dpadAffected;
	
	public virtual void  Start()
	{
		if (dpadAffected && PlayerPrefs.GetInt("dpadOption") > 0)
		{
			Destroy(this.gameObject);
		}
	}
	
	public virtual void  OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			StartCoroutine(startTrigger());
		}
	}
	
	public virtual IEnumerator  startTrigger()
	{
		if (!(delay <= 0))
		{
			yield return new WaitForSeconds(delay);
		}
		if (starts)
		{
			manager.SendMessage("startTutorial", triggerType, SendMessageOptions.DontRequireReceiver);
			if (!ends && eraseAfterUse)
			{
				// Destruction takes effect at the end of the frame, so the broadcast below still
				// runs.
				Destroy(this.gameObject);
			}
			if (secondaryObj)
			{
				secondaryObj.BroadcastMessage(secondaryMessage, SendMessageOptions.DontRequireReceiver);
			}
		}
		if (ends && !starts)
		{
			manager.SendMessage("stopTutorial", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void  OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" && starts && ends)
		{
			manager.SendMessage("stopTutorial", SendMessageOptions.DontRequireReceiver);
			if (eraseAfterUse)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
