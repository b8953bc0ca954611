/*
 * Holds a viewportPos Vector2 that is set in the Inspector; Start does nothing.
 */
using UnityEngine;

public class TVOSCamera : MonoBehaviour 
{
    public Vector2 viewportPos;

	public virtual void Start()
	{
	}
}
