/*
 * Turns pointer enter, exit and press events into movement calls on ctrls. While the pointer is
 * inside, up, left and right fire every frame. Down fires once for each pressedDown call.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class dpad : MonoBehaviour
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public dpadControls ctrls;
	
	private bool usingButton;
	private bool canUse = true;
	
	public virtual void  Update()
	{
		if(usingButton)
		{
			if(up)
			{
				ctrls.moveForward();
			}
			
			if(left)
			{
				ctrls.moveLeft();
			}
			
			if(right)
			{
				ctrls.moveRight();
			}
		}
	}

	public virtual void  Enter()
	{
		if(canUse)
		{
			Debug.Log("mouse entered");
			usingButton = true;
			canUse = false;
		}
	}
	
	public virtual void  Exit()
	{
		Debug.Log("mouse exited");
		usingButton = false;
		StartCoroutine(resetCanUse());
	}

	public virtual IEnumerator resetCanUse()
	{
		// canUse only comes back after the coroutine resumes on a later frame, so an Enter in the
		// same frame as Exit is ignored.
		yield return typeof(WaitForEndOfFrame);
		canUse = true;
	}

	public virtual void pressedDown()
	{
		if(down)
		{
			ctrls.moveBackward();
		}
	}
}
