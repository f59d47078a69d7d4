/*
 * Aims a controlled unit with the right stick. On each physics step it takes the direction to
 * aimTarget, or to a point 10 units ahead when there is none, and expresses it in the camera
 * mount's local space. LinkControlledObject must run first to set co and subRotObj, and it also
 * sets up the sibling mover.
 */
using System;
using UnityEngine;

public class aiB_Aim : aiBase
{
	public ControlledObj co;

	public aiB_Move mover;

	public Transform subRotObj;

	public Transform aimTarget;

	private Vector3 aimTargetPosition;

	private Vector3 v;

	public Vector3 turnInput;

	public aiB_Aim()
	{
	}

	private void FixedUpdate()
	{
		this.LockOn();
	}

	public override void LinkControlledObject(ControlledObj newco)
	{
		this.SetupControlledObj(newco);
	}

	private void LockOn()
	{
		if (this.aimTarget == null)
		{
			this.aimTargetPosition = this.subRotObj.position + this.subRotObj.parent.transform.forward * 10f;
		}
		else
		{
			this.aimTargetPosition = this.aimTarget.position;
		}
		float x = this.aimTargetPosition.x - this.subRotObj.transform.position.x;
		float y = this.aimTargetPosition.y - this.subRotObj.transform.position.y;
		float z = this.aimTargetPosition.z - this.subRotObj.transform.position.z;
		this.v = this.subRotObj.transform.InverseTransformDirection(new Vector3(x, y, z));
		this.Turn();
	}

	private void SetupControlledObj(ControlledObj newco)
	{
		this.co = newco;
		this.materiel = this.co.GetComponentInChildren<d_Materiel>(true);
		this.materiel.thisMaterielDamageDealer = this;
		this.subRotObj = this.co.camMount;
		this.mover = base.GetComponentInChildren<aiB_Move>();
		if (this.mover != null)
		{
			this.mover.Setup();
		}
	}

	private void Turn()
	{
		this.v.z = 0f;
		// Depth is dropped and the rest is capped at unit length. A target at local (5, 0, 5)
		// gives (1, 0), full right, and a target dead ahead gives (0, 0).
		if (this.v.magnitude > 1f)
		{
			this.v.Normalize();
		}
		this.turnInput = this.v;
		this.co.rsx = this.v.x;
		this.co.rsy = this.v.y;
	}
}
