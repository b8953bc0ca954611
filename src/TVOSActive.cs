/*
 * Holds an isActive flag that is set in the Inspector; Start does nothing.
 */
using UnityEngine;

public class TVOSActive : MonoBehaviour 
{
    public bool isActive;

	public virtual void Start()
	{
	}
}
