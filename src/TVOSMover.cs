/*
 * Holds a position and a scale, with scale defaulting to (1,1,1); Start does nothing.
 */
using UnityEngine;

public class TVOSMover : MonoBehaviour 
{
    public Vector3 position;
    public Vector3 scale=new Vector3(1,1,1);

	public virtual void Start()
	{
	}
}
