/*
 * Every frame, copies the cam object's local x into this object's local x and leaves y and z
 * unchanged.
 */
using UnityEngine;

public class followCam : MonoBehaviour 
{
    public GameObject cam;
	public virtual void Update()
	{
        var pos = transform.localPosition;
        pos.x = cam.transform.localPosition.x;
        transform.localPosition = pos;
	}
}
