/*
 * Rounds this fire object's x and z to whole units at start, then on trigger contact sets
 * Enemy-tagged colliders on fire and sends gotHit with 3 to Boss-tagged ones.
 */
using UnityEngine;

public class fireHit : MonoBehaviour 
{
	public virtual void Start()
	{
        var pos = transform.position;
        pos.x = Mathf.Round(pos.x);
        pos.z = Mathf.Round(pos.z);
        transform.position = pos;
	}
	
	public virtual void OnTriggerEnter( Collider other  )
	{
        if (other.tag == "Enemy")
            other.transform.SendMessage("setFire", SendMessageOptions.DontRequireReceiver);
        if(other.tag=="Boss")
            other.transform.SendMessage("gotHit", 3, SendMessageOptions.DontRequireReceiver);
	}
}
