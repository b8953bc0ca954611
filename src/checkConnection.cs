/*
 * Marks each maze cell by probing its four sides with raycasts. checkNeighbors floods outward
 * through adjacent "CellCheck" objects, counting walls, reporting each cell to its grandparent
 * object, and classifying the cell as a straight hallway, a dead end or a corner. Dead ends
 * outside the spawn cell "x0z0" may roll a reward. checkForClosestCorner then walks from that dead
 * end to the first cell beside an intersection, whose cellManager opens a jail cell or breakable
 * wall on that side. Non-corner cells disable themselves after 0.1 s, while corners start polling
 * for the player and enable their collider when the player is in range.
 */
using System.Collections;
using System.Collections.Generic;
using  UnityEngine;
using  UnityEngine.UI;

public class checkConnection : MonoBehaviour
{
	// Values:
	public bool isForMenu = false;
	/// <summary>
	/// Guards checkNeighbors so the chain of SendMessage calls between neighbours processes each
	/// cell only once instead of bouncing back and forth.
	/// </summary>
	bool @checked = false;

	// Connection bools:
	bool left = false;
	bool right = false;
	bool up = false;
	bool down = false;

	// Connection positions:
	Vector3 leftPos;
	Vector3 rightPos;
	Vector3 upPos;
	Vector3 downPos;

	// Raycast hits:
	RaycastHit hitLeft = new RaycastHit();
	RaycastHit hitRight = new RaycastHit();
	RaycastHit hitUp = new RaycastHit();
	RaycastHit hitDown = new RaycastHit();

	// Raycast fields:
	float minDist = 0.75f;
	/// <summary>
	/// The player must be strictly between minDist and maxDist, 0.75 and 4 units, for
	/// checkForPlayer to enable the collider.
	/// </summary>
	float maxDist = 4.0f;
	/// <summary>
	/// Accumulates frame time so the player rays run about ten times a second instead of every
	/// frame.
	/// </summary>
	float rayCounter = 0;

	bool isCorner = true; // Is it a corner?
	bool canCheckPlayer = false; // Can check for player?
	bool isEnd = true; // Is it the end of a hallway?
	bool checkedCorner = false; // Is checking for it's corresponding corner?

	/// <summary>
	/// Starts at 4 and loses one per open neighbour found, so 3 means a dead end, 2 a hallway or
	/// corner, and 1 or 0 an intersection.
	/// </summary>
	int wallCount = 4; // The amount of walls around it
	/// <summary>
	/// Set by checkForClosestCorner as 0 left, 1 right, 2 up, 3 down, the side of this cell that
	/// faces the intersection.
	/// </summary>
	int wallPos = 0; // What wall is the breakable wall?

	bool isSavingPerson = false;

	public void  Update ()
	{
		if(canCheckPlayer == true)
		{
			rayCounter += Time.deltaTime;
			
			// Once more than 0.1 s has built up, the check runs and the counter resets to zero.
			if(rayCounter > 0.1f)
			{
				if(isCorner == true)
				{
					checkForPlayer();
				}
				
				rayCounter = 0;
			}
		}
	}

	/// <summary>
	/// Directions are tried left, right, up, down. A ray whose first hit is the player in range
	/// enables the collider and returns; a hit on anything else disables it. A direction whose ray
	/// hits nothing leaves the collider as it was.
	/// </summary>
	public void  checkForPlayer ()
	{
		// Checks to see if near player then sets item door:
		if(isForMenu == false)
		{
			if(Physics.Raycast(transform.position, -(transform.right), out hitLeft))
			{
				if(hitLeft.transform.tag == "Player" && hitLeft.distance < maxDist && hitLeft.distance > minDist)
				{
					GetComponent<Collider>().enabled = true;
					return;
				}

				else
				{
					GetComponent<Collider>().enabled = false;
				}
			}
			
			if(Physics.Raycast(transform.position, (transform.right), out hitRight))
			{
				if(hitRight.transform.tag == "Player" && hitRight.distance < maxDist && hitRight.distance > minDist)
				{
					GetComponent<Collider>().enabled = true;
					return;
				}
				
				else
				{
					GetComponent<Collider>().enabled = false;
				}
			}
			
			if(Physics.Raycast(transform.position, (transform.forward), out hitUp))
			{
				if(hitUp.transform.tag == "Player" && hitUp.distance < maxDist && hitUp.distance > minDist)
				{
					GetComponent<Collider>().enabled = true;
					return;
				}
				
				else
				{
					GetComponent<Collider>().enabled = false;
				}
			}
			
			if(Physics.Raycast(transform.position, -(transform.forward), out hitDown))
			{
				if(hitDown.transform.tag == "Player" && hitDown.distance < maxDist && hitDown.distance > minDist)
				{
					GetComponent<Collider>().enabled = true;
				}
				
				else
				{
					GetComponent<Collider>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Menu cells wait 0.025 s first, so each step of the flood across menu cells is delayed.
	/// </summary>
	public IEnumerator checkNeighbors ()
	{
		// Slow down if for menu:
		if(isForMenu == true)
		{
			yield return new WaitForSeconds(0.025f);
		}

		if(@checked == false)
		{
			@checked = true;

			// Raycast too check neigbors:
			if(Physics.Raycast(transform.position, -(transform.right), out hitLeft))
			{
				// A side counts as open only if the first thing the ray hits is tagged
				// "CellCheck", so a wall in between blocks it. An open neighbour is also checked,
				// and its position is stored.
				if(hitLeft.transform.tag == "CellCheck")
				{
					hitLeft.transform.SendMessage("checkNeighbors");
					left = true;
					wallCount--;
					leftPos = hitLeft.transform.position;
				}
			}

			if(Physics.Raycast(transform.position, (transform.right), out hitRight))
			{
				if(hitRight.transform.tag == "CellCheck")
				{
					hitRight.transform.SendMessage("checkNeighbors");
					right = true;
					wallCount--;
					rightPos = hitRight.transform.position;
				}
			}

		if(Physics.Raycast(transform.position, (transform.forward), out hitUp))
			{
				if(hitUp.transform.tag == "CellCheck")
				{
					hitUp.transform.SendMessage("checkNeighbors");
					up = true;
					wallCount--;
					upPos = hitUp.transform.position;
				}
			}

		if(Physics.Raycast(transform.position, -(transform.forward), out hitDown))
			{
				if(hitDown.transform.tag == "CellCheck")
				{
					hitDown.transform.SendMessage("checkNeighbors");
					wallCount--;
					down = true;
					downPos = hitDown.transform.position;
				}
			}

			// The maze manager is taken to be the cell's grandparent and is told the parent cell's
			// name once per cell.
			GameObject mazeManager = transform.parent.transform.parent.gameObject;

			if(mazeManager)
			{
				mazeManager.SendMessage("newConnectedCell", transform.parent.name);
			}

			else
			{
				Debug.LogError("No maze manager found.");
			}


			// Check for corner:
			if(left == true && right == true)
			{
				// Two opposite open sides with two walls make a straight hallway. Two open sides
				// at right angles leave isCorner true.
				if(wallCount == 2)
				{
					isCorner = false;
				}
			}

			if(up == true && down == true)
			{
				if(wallCount == 2)
				{
					isCorner = false;
				}
			}

			// Logic to check to see if item door:
			if(wallCount == 3)
			{
				// Exactly one open side makes a dead end, which is where a reward door may go.
				isCorner = false;
				isEnd = true;
				yield return typeof(WaitForEndOfFrame);
				
				// Calculates where to put item door:
				if(isForMenu == false)
				{
					// The spawn cell "x0z0" never gets a reward.
					if(transform.parent.transform.name != "x0z0")
					{
						// Probablility check:
						int getRand = Random.Range(0, 7);

						// Check to see if first level:
						if(PlayerPrefs.GetInt("currentLevel") == 0)
						{
							// Random.Range(0, 7) returns 0 to 6, so a reward has a 1 in 7 chance.
							// On level 0, getRand is forced to 1, so no reward is placed.
							getRand = 1;
						}
						
						if(getRand == 0)
						{
							// The second roll returns 0 or 1, splitting rewards evenly between
							// saving a person and a gold chest.
							getRand = Random.Range(0, 2);

							// Check if its for a saving person:
							if(getRand == 1)
							{
								isSavingPerson = true;
								// isSavingPerson is set before the walk starts because addWall
								// reads it from this origin cell through checkIsSaving.
								checkForClosestCorner(gameObject);
								transform.parent.transform.GetComponent<cellManager>().activateSavePeople();
							}

							// Default reward:
							else
							{
								isSavingPerson = false;
								checkForClosestCorner(gameObject);
								transform.parent.transform.GetComponent<cellManager>().activateGoldChest();
							}
						}
					
						else
						{
							// With no reward, the cell's cellManager is told addCornerItem(false).
							transform.parent.transform.GetComponent<cellManager>().addCornerItem(false);
						}
					}
				}
			}

			// Turn off;
			if(isCorner == false)
			{
				// Both coroutines wait 0.1 s before acting.
				StartCoroutine(turnOff());
			}
			
			else // Can check for corner:
			{
				StartCoroutine(setupCorner());
			}
		}

		// Generate map after check is done:
		if(isForMenu)
		{
			// This also runs when the cell was already checked, so every repeated call on a menu
			// cell re-sends both messages.
			transform.parent.SendMessage("activateMap");
			transform.parent.SendMessage("activateMapSquare", Color.white, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void  cancelDoor ()
	{
		transform.parent.transform.GetComponent<cellManager>().addCornerItem(false);
	}

	/// <summary>
	/// orig is the dead-end cell that rolled the reward and is passed along unchanged, so the final
	/// wall and cancelDoor act on its behalf.
	/// </summary>
	public void  checkForClosestCorner (GameObject orig)
	{
		// Figure out which wall to break:
		if(checkedCorner == false)
		{
			// Stops the walk from re-entering cells, including the one it came from.
			checkedCorner = true;

			// Every cell visited on the walk is sent setBlockedCell through its parent.
			transform.parent.transform.SendMessage("setBlockedCell");

			// Make sure not in spawn:
			if(transform.parent.transform.name == "x0z0")
			{
				// If the walk reaches spawn, the origin cancels its door and falls back to
				// addCornerItem(false).
				orig.GetComponent<checkConnection>().cancelDoor();
			}

			else
			{
				if(Physics.Raycast(transform.position, -(transform.right), out hitLeft))
				{
					if(hitLeft.transform.tag == "CellCheck")
					{
						bool res = hitLeft.transform.GetComponent<checkConnection>().checkIsIntersection();

						// The first intersection neighbour ends the walk at this cell. Otherwise
						// the walk spreads into each non-intersection neighbour in left, right,
						// up, down order.
						if(res == true)
						{
							wallPos = 0;
							addWall(orig);
							return;
						}

						else
						{
							hitLeft.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}

				if(Physics.Raycast(transform.position, (transform.right), out hitRight))
				{
					if(hitRight.transform.tag == "CellCheck")
					{
						bool res = hitRight.transform.GetComponent<checkConnection>().checkIsIntersection();

						if(res == true)
						{
							wallPos = 1;
							addWall(orig);
							return;
						}

						else
						{
							hitRight.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}

				if(Physics.Raycast(transform.position, (transform.forward), out hitUp))
				{
					if(hitUp.transform.tag == "CellCheck")
					{
						bool res = hitUp.transform.GetComponent<checkConnection>().checkIsIntersection();

						if(res == true)
						{
							wallPos = 2;
							addWall(orig);
							return;
						}

						else
						{
							hitUp.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}

				if(Physics.Raycast(transform.position, -(transform.forward), out hitDown))
				{
					if(hitDown.transform.tag == "CellCheck")
					{
						bool res = hitDown.transform.GetComponent<checkConnection>().checkIsIntersection();
						
						if(res == true)
						{
							wallPos = 3;
							addWall(orig);
						}

						else
						{
							hitDown.transform.SendMessage("checkForClosestCorner", orig);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when wallCount is 0 or 1, meaning three or four open sides. A hallway or corner
	/// with wallCount 2 gives false.
	/// </summary>
	public bool  checkIsIntersection ()
	{
		// If only 1 empty wall around, it is an intersection:
		return (wallCount > 1) ? false : true;
	}

	public IEnumerator turnOff ()
	{
		// Turn off if not corner:
		yield return new WaitForSeconds(0.1f);

		// Disabling the component stops Update, so non-corner cells never poll for the player.
		GetComponent<Collider>().enabled = false;
		enabled = false;
	}

	public IEnumerator setupCorner ()
	{
		yield return new WaitForSeconds(0.1f);
		canCheckPlayer = true;
	}

	public bool  checkIsSaving ()
	{
		return (isSavingPerson == true) ? true : false;
	}

	public void  addWall (GameObject orig)
	{
		// Activates the correct wall:
		bool res = orig.transform.GetComponent<checkConnection>().checkIsSaving();
		
		if(res == true)
		{
			transform.parent.transform.GetComponent<cellManager>().activateJailCell(wallPos, orig);
		}
		
		else
		{
			transform.parent.transform.GetComponent<cellManager>().activateBreakableWall(wallPos, orig);
		}
	}
}
