/*
 * Reports whether a trigger is overlapping, clearing the flag whenever any one leaves.
 */
using UnityEngine;

public class ai_bumbercheck : MonoBehaviour {
	
	public bool colliding;

	void FixedUpdate () {

	}
	void OnTriggerStay(Collider other) {
		colliding = true;
	}
	void OnTriggerExit(Collider other) {
		colliding = false;
	}
}
