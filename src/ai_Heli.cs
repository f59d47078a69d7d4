/*
 * Flies a hovering unit toward moveTarget. Distance is measured to a point intentheight above the
 * target, but only the flat local offset becomes stick input. rt is intentheight minus the current
 * height, clamped to 0.1 to 1: at height 19.5 with intentheight 20 it is 0.5, and above 20 it is
 * 0.1.
 */
using System;
using UnityEngine;

public class ai_Heli : aiB_Move
{
	public float intentheight = 20f;

	private Vector3 vh;

	public ai_Heli()
	{
	}

	private void FixedUpdate()
	{
		Vector3 hoverPoint = this.moveTarget.position + Vector3.up * this.intentheight;
		this.disttomovetarget = Vector3.Distance(hoverPoint, this.baseObject.position);
		if (!this.shouldmove || this.disttomovetarget <= this.closeenough)
		{
			this.vh = Vector3.zero;
		}
		else
		{
			this.MoveToTarget();
		}
		this.MoveInputs();
	}

	private void MoveInputs()
	{
		this.vh.y = 0f;
		if (this.vh.magnitude > 1f)
		{
			this.vh.Normalize();
		}
		this.moveinput = this.vh;
		this.co.lsx = this.vh.x;
		this.co.lsy = this.vh.z;
		this.co.rt = Mathf.Clamp(this.intentheight - this.co.transform.position.y, 0.1f, 1f);
	}

	private void MoveToTarget()
	{
		this.vh = this.baseObject.transform.InverseTransformDirection(this.moveTarget.position - this.baseObject.position);
	}
}
