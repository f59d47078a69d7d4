/*
 * Adds extra downward velocity to the parent Rigidbody on each physics step, but only while it is
 * already falling.
 */
using UnityEngine;
 
public class FixedGravity: MonoBehaviour {
	Rigidbody rb;
	public bool usegrav;
	public float fallspeed = 1f;

	private void Awake()
	{
		rb = GetComponentInParent<Rigidbody>();
	}

	private void FixedUpdate()
	{
	
		usegrav = rb.velocity.y < 0;
		if (usegrav) {
		rb.velocity += (Vector3.down * fallspeed * Time.deltaTime * 10);
		}
	}

}
