/*
 * Raycasts sideways from this object to report whether the left or right side is open.
 */
using UnityEngine;

public class cornerCheck : MonoBehaviour {
	public bool checkLeft() {
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -transform.right, out hit)) {
			// A side counts as open when the nearest hit is more than 1.5 units away or is tagged
			// Door or InvisibleWall; a ray that hits nothing returns false.
			if (hit.distance > 1.5f || hit.transform.tag == "Door" || hit.collider.tag == "InvisibleWall") {
				return true;
			}
		}
		return false;
	}

	public bool checkRight() {
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.right, out hit)) {
			if (hit.distance > 1.5f || hit.transform.tag == "Door" || hit.collider.tag == "InvisibleWall") {
				return true;
			}
		}
		return false;
	}
}
