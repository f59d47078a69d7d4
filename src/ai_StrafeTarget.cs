/*
 * Moves the mover's target around the detector's current target so the unit circles or flanks it.
 * With decayingorbit it spirals the move target around the target. Otherwise, unless tillos is
 * set, it places the move target at prefdist beside or behind the target. It does nothing while no
 * target is held.
 */
using System;
using UnityEngine;

public class ai_StrafeTarget : MonoBehaviour
{
	public aiB_Move mover;

	public aiB_Detect detector;

	public aiB_Shoot shooter;

	public bool tillos;

	public float prefdist = 50f;

	private Vector3 newtargetpos;

	private Vector3[] dirs = new Vector3[4];

	private float closest;

	private Vector3 currclosestpos;

	private Vector3 newtergpos;

	public int closestdir;

	public bool onyourright;

	public GameObject[] cubes;

	public bool decayingorbit;

	public float decayrate = 10f;

	public float spinrate = 50f;

	public float checkfreq = 5f;

	public float currchecktime;

	public ai_StrafeTarget()
	{
	}

	private void Awake()
	{
		this.mover = base.GetComponent<aiB_Move>();
		this.detector = base.GetComponentInChildren<aiB_Detect>();
		this.shooter = base.GetComponentInChildren<aiB_Shoot>();
	}

	private void FixedUpdate()
	{
		if (this.detector.targetedMateriel == null)
		{
			return;
		}
		Transform target = this.detector.targetedMateriel.transform;
		if (this.decayingorbit)
		{
			float distance = Vector3.Distance(this.mover.moveTarget.position, target.position);
			this.mover.moveTarget.LookAt(target);
			// Pulls the move target inward by a step that shrinks with distance, then turns it
			// spinrate degrees per second about the target. With decayrate 10, a distance of 50
			// and a 0.02 s step, it moves 0.004 units and turns 1 degree.
			this.mover.moveTarget.Translate(Vector3.forward * Time.deltaTime * this.decayrate / distance);
			this.mover.moveTarget.RotateAround(target.position, Vector3.up, this.spinrate * Time.deltaTime);
		}
		else if (this.tillos)
		{
		}
		else
		{
			this.dirs[0] = target.position + target.forward * this.prefdist;
			this.dirs[1] = target.position + target.right * this.prefdist;
			this.dirs[2] = target.position + target.right * -this.prefdist;
			this.dirs[3] = target.position + target.forward * -this.prefdist;
			this.closest = float.PositiveInfinity;
			for (int i = 0; i < this.dirs.Length; i++)
			{
				float distance = Vector3.Distance(this.mover.baseObject.position, this.dirs[i]);
				if (distance < this.closest)
				{
					this.closest = distance;
					this.currclosestpos = this.dirs[i];
					this.closestdir = i;
				}
			}
			// A unit nearest the front point is sent to a side; a unit nearest any other point is
			// sent behind. With onyourright set, the side is dirs[2], prefdist to the target's
			// left.
			if (this.closestdir != 0)
			{
				this.newtargetpos = this.dirs[3];
			}
			else
			{
				this.newtargetpos = (this.onyourright ? this.dirs[2] : this.dirs[1]);
			}
			this.mover.moveTarget.position = this.newtargetpos;
		}
		// Every checkfreq seconds, a coin flip picks the flanking side. The timer runs only while
		// a target is held.
		this.currchecktime -= Time.deltaTime;
		if (this.currchecktime <= 0f)
		{
			this.currchecktime = this.checkfreq;
			this.onyourright = UnityEngine.Random.Range(0, 2) == 0;
		}
	}
}
