/*
 * Each physics step, snaps the body to ground found within 0.1 units below its position and
 * freezes it; otherwise it lets the body fall under physics.
 */
using UnityEngine;

public class simplCharForCatScene : MonoBehaviour {

	void Start () {
		
	}
	
	void FixedUpdate () {
		RaycastHit hit;
		if(Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 1.1f)) {
			transform.position = hit.point;
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		else
			GetComponent<Rigidbody>().isKinematic = false;
	}
}
